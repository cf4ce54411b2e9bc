using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>What the host sets up before the first scene: scenes, player settings, Play Games' list and the game server.</summary>
    public static class Host
    {
        /// <summary>Where UserDataService finds the game server: GAME_SERVER_URL, else the stand-in started here.</summary>
        public static string serverUrl;
        public static GameServer.Server server;

        public static void Setup()
        {
            Application.productName = CommonData.ProductName;
            Application.version = "1.0";
            SceneManager.builders[SceneName.Intro.ToString()] = IntroScene.Create;
            SceneManager.builders[SceneName.Single.ToString()] = SingleScene.Create;
            SceneManager.builders[SceneName.Multi.ToString()] = MultiScene.Create;
            GooglePlayGames.PlayGamesPlatform.Instance.DefineAchievements(AchievementDB.items.Select(i => new KeyValuePair<string, bool>(i.achID, i.isHidden)));
            PhotonNetwork.serverReachable = Environment.GetEnvironmentVariable("PHOTON_DOWN") == null;
            serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (serverUrl == null)
            {
                server = new GameServer.Server();
                serverUrl = server.Start();
            }
            Console.WriteLine("game server: " + serverUrl);
        }
    }
}
