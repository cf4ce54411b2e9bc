using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>The prefabs of the game scenes: a tank with its parts, the map and the effects in NameOfParticle order.</summary>
    public static class TankPrefab
    {
        public static T Create<T>(Transform prefabs, string name) where T : TankController
        {
            var root = Obj(name, prefabs);
            var body = root.AddComponent<Rigidbody>();
            body.drag = 2;
            var collider = root.AddComponent<CapsuleCollider>();
            collider.radius = 1.2f;
            collider.height = 3;
            var painter = root.AddComponent<TankPainter>();
            painter.blueMaterial = Material("Blue");
            painter.redMaterial = Material("Red");
            painter.bodyRenderer = root.AddComponent<MeshRenderer>();
            var tank = root.AddComponent<T>();

            var turret = Obj("Turret", root.transform);
            turret.transform.localPosition = new Vector3(0, 1, 0);
            painter.turretRenderer = turret.AddComponent<MeshRenderer>();
            var cannon = Obj("Cannon", turret.transform);
            cannon.transform.localPosition = new Vector3(0, 0, 1);
            painter.cannonRenderer = cannon.AddComponent<MeshRenderer>();
            tank.turretTr = turret.transform;
            tank.cannonTr = cannon.transform;
            tank.bulletFirePosTr = Obj("FirePoint", cannon.transform).transform;
            tank.bulletFirePosTr.localPosition = new Vector3(0, 0, 2.5f);
            tank.magCameraPosTr = Obj("MagCameraPos", cannon.transform).transform;
            tank.magCameraPosTr.localPosition = new Vector3(0, 0.5f, 0.5f);
            Set(tank, "fireMuzzleFlashObject", Obj("MuzzleFlash", tank.bulletFirePosTr, false));
            Set(tank, "tankBodyTr", root.transform);

            tank.leftTrack = Track("LeftTrack", root.transform, -1.1f);
            tank.rightTrack = Track("RightTrack", root.transform, 1.1f);
            var wheels = new Transform[4];
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i] = Obj("Wheel" + (i + 1), root.transform).transform;
                wheels[i].localPosition = new Vector3(i < 2 ? -1 : 1, -1.4f, i % 2 == 0 ? -1 : 1);
            }
            Set(tank, "wheelPos", wheels);
            tank.engineAudio = root.AddComponent<AudioSource>();
            tank.turretAudio = turret.AddComponent<AudioSource>();
            tank.jumpAudio = Add<AudioSource>("JumpAudio", root.transform);
            return tank;
        }

        static TankTrack Track(string name, Transform parent, float x)
        {
            var track = Add<TankTrack>(name, parent);
            track.transform.localPosition = new Vector3(x, -1, 0);
            track.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Material("Track");
            return track;
        }

        /// <summary>A ground box tagged "ground" whose top is at y 0, and the spawn points.</summary>
        public static MapInfomer Map()
        {
            var ground = Add<BoxCollider>("Ground");
            ground.tag = "ground";
            ground.size = new Vector3(300, 1, 300);
            ground.transform.position = new Vector3(0, -0.5f, 0);
            var map = Add<MapInfomer>("MapInfomer");
            Set(map, "singleUserPoint", new Vector3(0, 1.5f, -25));
            Set(map, "singleAIPoint", new Vector3(0, 1.5f, 25));
            Set(map, "multiBluePoint", new Vector3(0, 1.5f, -40));
            Set(map, "multiReadPoint", new Vector3(0, 1.5f, 40));
            return map;
        }

        /// <summary>What both game scenes give their manager: pools, audio, camera, controls and the HUD's common parts.</summary>
        public static CameraFollower Hud(GameManager gm, Transform hud)
        {
            gm.particlePoolTr = Obj("Particles").transform;
            gm.tankPool = Obj("Tanks").transform;
            gm.buttonAudioSource = gm.gameObject.AddComponent<AudioSource>();
            gm.bgmAudioSource = gm.gameObject.AddComponent<AudioSource>();
            var follower = Add<Camera>("MainCamera").gameObject.AddComponent<CameraFollower>();
            follower.crossTransform = Add<RectTransform>("Crosshair", hud);
            gm.moveJoystick = Add<TouchControlsKit.TCKJoystick>("MoveJoystick", hud);
            gm.turretTPad = Add<TouchControlsKit.TCKTouchpad>("TurretTouchpad", hud);
            gm.HPSlider = Slider("HPSlider", hud);
            gm.skillSlier = Slider("SkillSlider", hud);
            gm.jumpCoolTimeImageForSlider = Add<UnityEngine.UI.Image>("JumpCoolTime", hud);
            gm.timerText = Text("Timer", hud);
            return follower;
        }

        public static EffectManager Effects(Transform prefabs)
        {
            var effects = new GameObject[7];
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i] = Obj(((NameOfParticle)i).ToString(), prefabs);
                effects[i].AddComponent<AudioSource>();
            }
            Projectile<TankBullet>(effects[(int)NameOfParticle.BulletFired], 0.3f);
            Projectile<TankGuideMissile>(effects[(int)NameOfParticle.GuidedMissileFired], 0.4f);
            Projectile<TankBigBomb>(effects[(int)NameOfParticle.BigBombFired], 0.5f);
            var manager = Add<EffectManager>("EffectManager");
            Set(manager, "effectDic", effects);
            return manager;
        }

        static void Projectile<T>(GameObject effect, float radius) where T : Component
        {
            effect.AddComponent<SphereCollider>().radius = radius;
            effect.AddComponent<Rigidbody>().useGravity = false;
            effect.AddComponent<T>();
        }
    }
}
