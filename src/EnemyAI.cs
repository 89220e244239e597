/*
 * Makes a soldier that walks back to a waypoint and chases and shoots the player. Each frame
 * CheckTriggers picks a behaviour from the trigger flag and the distances to player and waypoint,
 * then RayCasting adds a chase when the player is within 8 units outside the trigger. Both set
 * PlayerinRange, which only OnTriggerExit clears, so the waypoint branches stay off until the
 * player leaves the trigger. Clips are chosen by object name, Marine_Troop_Rifle or
 * Marine_Troop_Gun; other names keep the current clip.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour {
	
	public GameObject Spark;
	public Transform WayPoint;
	public Transform Myself;
	Transform targetobj;
	NavMeshAgent navAgent;
	
	public GameObject Player;
	bool iswalk = true;
	/// <summary>
	/// Selects physics layer 8 only (value 256); being public, an Inspector value overrides this
	/// default.
	/// </summary>
	public int layerMask = 1 << 8;
	public float speed = 50.0f; 
	bool PlayerinRange;
	bool isTriggerEnter;
	public bool isRayhit;
	RaycastHit hitt;
	public AudioClip alertSound;
	public float Stop;
	int index; 
	bool isClose;
	Vector3 dir;
	AudioSource audio;
	
	bool alert; 
	
	
	// Use this for initialization
	void Start () {
		
		iswalk = true;
		isClose = false;
		PlayerinRange = false;
		index = 0;
		Spark.SetActive(false);
		
		navAgent = gameObject.GetComponent<NavMeshAgent>();
		audio = GetComponent<AudioSource>();
		alert = false;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Their chase paths exclude each other: CheckTriggers chases only inside the trigger,
		// RayCasting only outside it.
		CheckTriggers();
		RayCasting();
		
	}
	
	/// <summary>
	/// Plays an idle sequence with walking off (2 + 5 seconds for the rifle type, 3 for the gun
	/// type), then allows walking and re-enables the NavMeshAgent.
	/// </summary>
	IEnumerator WaitandWalk(){
		
		
		if (Myself.gameObject.name == "Marine_Troop_Rifle"){
			
			iswalk = false;
			animation.clip = animation["IDLE"].clip;
			animation.CrossFade("IDLE" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(2);
			animation.clip = animation["LookingAround_Squat"].clip;
			animation.CrossFade("LookingAround_Squat" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(5);
			iswalk = true;
			navAgent.enabled = true;
			
		} else if (Myself.gameObject.name == "Marine_Troop_Gun"){
			
			iswalk = false;
			
			animation.clip = animation["MG_Looking_around_staying"].clip;
			animation.CrossFade("MG_Looking_around_staying" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(3);
			iswalk = true;
			navAgent.enabled = true;
			
		}
		
	}
	
	IEnumerator Fire(){
		
		if (Myself.gameObject.name == "Marine_Troop_Rifle"){
			animation.clip = animation["Fire_standing"].clip;
			animation.CrossFade("Fire_standing" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(10);
			
		} else if (Myself.gameObject.name == "Marine_Troop_Gun"){
			
			animation.clip = animation["MG_OneHand_shooting_staying"].clip;
			animation.CrossFade("MG_OneHand_shooting_staying" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(5);
			
		}
		
		
	}
	
	/// <summary>
	/// The zero-second wait puts the animation change on a later frame than the spark;
	/// CheckTriggers starts a new instance every frame while chasing.
	/// </summary>
	IEnumerator runAndFire(){
		
		Spark.SetActive(true);
		yield return new WaitForSeconds(0);
		if (Myself.gameObject.name == "Marine_Troop_Rifle"){
			animation.clip = animation["Fire_Runing"].clip;
			animation.CrossFade("Fire_Runing" , 1 , PlayMode.StopSameLayer);
			
			
		} else if (Myself.gameObject.name == "Marine_Troop_Gun"){
			
			animation.clip = animation["MG_Fire_run"].clip;
			animation.CrossFade("MG_Fire_run" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(0);
		}
		
		iswalk = true; //Enable walking so Coroutine for Walking can work
	}
	
	IEnumerator WalkToWayPoint(){
		
		Spark.SetActive(false);
		yield return new WaitForSeconds(0);
		
		if (Myself.gameObject.name == "Marine_Troop_Rifle"){
			
			animation.clip = animation["Walking"].clip;
			animation.CrossFade("Walking" , 1 , PlayMode.StopSameLayer);
		} else if (Myself.gameObject.name == "Marine_Troop_Gun"){
			
			animation.clip = animation["MG_Casual_walk"].clip;
			animation.CrossFade("MG_Casual_walk" , 1 , PlayMode.StopSameLayer);
			yield return new WaitForSeconds(0);
		}
		
	}
	
	/// <summary>
	/// The alert plays at 0.6 volume scale, and only when the Sound preference is 1.
	/// </summary>
	void OnTriggerEnter(Collider other){
		
		if(other.tag == "Player"){
			isTriggerEnter = true;

			if(PlayerPrefs.GetInt("Sound") == 1){

				audio.PlayOneShot(alertSound, 0.6f);
			}
			
		}
	}
	
	/// <summary>
	/// Clearing all three flags lets CheckTriggers fall back to its waypoint branches once the
	/// player is more than 8 units away.
	/// </summary>
	void OnTriggerExit(Collider other){
		
		if(other.tag == "Player"){
			isTriggerEnter = false;
			isClose = false;
			PlayerinRange = false;
		}
	}
	
	/// <summary>
	/// A Player-tagged hit sends 0.09 to CalculatePlayerHealth; callers run this every frame, so 60
	/// frames in view send 60 messages.
	/// </summary>
	void moveRay(){
		
		dir = Player.transform.position - Myself.transform.position;
		Vector3 v = new Vector3(Myself.transform.position.x, Myself.transform.position.y+2 , Myself.transform.position.z); // raised Vector3 by 2
		
		if(Physics.Raycast( transform.position , dir , out hitt ,500, layerMask)){ // RayCast from start position along direction, range is 500
			Debug.DrawRay(transform.position , dir , Color.red);// Draw a Raycast
			if(hitt.collider.gameObject.tag == "Player"){ // If RayCast hits the Player make the player take damage
				
				GameObject.Find("Game Manager").SendMessage("CalculatePlayerHealth" , 0.09f);
				
			}
			
		}
		
	}
	
	// Enumerator for cooldown of Raycast
	
	IEnumerator WaitForRayCast(){
		
		isRayhit = true;
		yield return new WaitForSeconds(2);
		isRayhit = false;
		
	}
	
	// Enemy patrolling method to make the enemy walk to its waypoint
	void EnemyPatrolling(){
		
		// Both branches are skipped while the player is in range; the second also needs iswalk.
		float dist = Vector3.Distance(Myself.position , WayPoint.position); // Find distance between waypoint and enemy
		
		if (dist <= navAgent.stoppingDistance && !PlayerinRange && !isClose ){
			
			// If walk is true ==> prevent Enemy fromm walking while doing other stuff
			if(iswalk){
				// Change Animation accoridng to the enemy type
				if (gameObject.name == "Marine_Troop_Rifle"){
					animation.CrossFade("Walking");
				} else if (gameObject.name == "Marine_Troop_Gun"){
					animation.CrossFade("MG_Casual_walk");
				}
				// If enemy has navmesh nad it's on then set destination so it will go to waypoint
				if(navAgent.enabled){
					navAgent.SetDestination(WayPoint.position);
				}
				
			}
			
		}else if (dist > navAgent.stoppingDistance && iswalk && !PlayerinRange && !isClose){
			
			
			if(gameObject.name == "Marine_Troop_Rifle"){
				
				animation.CrossFade("Walking");
				
			} else if (gameObject.name == "Marine_Troop_Gun"){
				animation.CrossFade("MG_Casual_walk");
			}
			
			if(navAgent.enabled){
				
				navAgent.SetDestination(WayPoint.position);
				navAgent.speed = 0.5f;
				navAgent.acceleration = 3f;
				
			}
			
		}
		
		
	}
	
	// Ray casting for enemy to shot at players, this method was applied to make the enemy act more intilgent
	void RayCasting(){
		
		
		// Acts only when the player is under 8 units away yet outside the trigger; at exactly 8
		// units neither this nor CheckTriggers' over-8 branches match.
		float dist = Vector3.Distance(Myself.position , Player.transform.position);
		
		if (dist <8 && !isTriggerEnter && !isClose){
			
			moveRay();
			PlayerinRange = true;
			transform.LookAt(Player.transform.position);
			// Enabling the agent just before the check makes the chase block always run here, and
			// turns the agent back on after CheckTriggers disabled it at the waypoint.
			navAgent.enabled = true;
			
			if(navAgent.enabled){
				
				Spark.SetActive(true);
				StartCoroutine(runAndFire());
				navAgent.SetDestination(Player.transform.position);
				navAgent.speed = 1.2f;
				navAgent.acceleration = 5f;
				
				
			}
		}
		
	}
	
	// Check if Player entered the trigger or not
	void CheckTriggers(){
		
		
		float dist = Vector3.Distance(Myself.position , Player.transform.position);
		float distance = Vector3.Distance(Myself.position , WayPoint.position);
		
		// Player entered the trigger
		if(isTriggerEnter && dist > navAgent.stoppingDistance){
			
			// Inside the trigger but beyond stoppingDistance: shoot and chase at speed 1.2.
			PlayerinRange = true;
			moveRay();
			StartCoroutine(runAndFire());
			navAgent.enabled = true;
			navAgent.SetDestination(Player.transform.position);
			navAgent.speed = 1.2f;
			navAgent.acceleration = 5f;
			Spark.SetActive(true);
			
			
		} else if(isTriggerEnter && dist <= navAgent.stoppingDistance){
			
			// Within stoppingDistance: face the player, shoot and start the firing clip; the agent
			// keeps its last settings.
			PlayerinRange = true;
			moveRay();
			transform.LookAt(Player.transform.position);
			StartCoroutine(Fire());
			
		}
		
		// If Player has not entered the trigger
		else if (!isTriggerEnter && dist > 8 && !PlayerinRange && distance > navAgent.stoppingDistance){ 
			
			// Outside the trigger, over 8 units away and not flagged in range: walk back at speed
			// 0.5.
			navAgent.SetDestination(WayPoint.position);
			navAgent.speed = 0.5f;
			navAgent.acceleration = 5f;
			Spark.SetActive(false);
			StartCoroutine(WalkToWayPoint());
		
		} else if (!isTriggerEnter && dist > 8 && !PlayerinRange &&  distance <= navAgent.stoppingDistance){
			
			Spark.SetActive(false);
			
			if(Myself.gameObject.name == "Marine_Troop_Rifle"){
				
				animation.clip = animation["IDLE"].clip;
				animation.CrossFade("IDLE" , 1 , PlayMode.StopSameLayer);
				
			} else if (Myself.gameObject.name == "Marine_Troop_Gun"){
				
				animation.clip = animation["MG_Looking_around_staying"].clip;
				animation.CrossFade("MG_Looking_around_staying" , 1 , PlayMode.StopSameLayer);
				
			}
			
			// At the waypoint the agent stops; RayCasting re-enables it if the player comes within
			// 8 units.
			navAgent.enabled = false;
			
		}
		
		
	}
}
