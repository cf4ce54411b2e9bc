/*
 * Paints a tank's body, turret and cannon with one shared material chosen by team, BLUE or RED.
 * Any other team value falls back to the blue material.
 */
using UnityEngine;

public class TankPainter : MonoBehaviour {
	
	public MeshRenderer bodyRenderer;
	public MeshRenderer cannonRenderer;
	public MeshRenderer turretRenderer;
	public Material blueMaterial;
	public Material redMaterial;
	
	// 팀에 따른 탱크의 색
	public void SetTankColor(Team team) {
		Material mat = blueMaterial;
		switch(team) {
			case Team.BLUE:
			mat = blueMaterial;
			break;
			case Team.RED:
			mat = redMaterial;
			break;
		}
		turretRenderer.material = 
			cannonRenderer.material = 
			bodyRenderer.material = mat;
	}
}
