using UnityEngine;

/// <summary>
/// Keeps the player's health; EnemyAI sends the damage of each hit.
/// </summary>
public class GameManager : MonoBehaviour {

	public float health = 100;

	void CalculatePlayerHealth(float damage){
		health -= damage;
		if(health <= 0){
			GameObject.Find("MenuManager").SendMessage("LoadMenu", 4);
		}
	}
}
