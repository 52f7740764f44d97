/*
 * Runs a NavMesh shooter AI. Each frame it heads for a waypoint transform or a random nearby
 * NavMesh point, turns the child model toward its movement or its Target, picks walk or run speed,
 * decides whether to shoot, and stores signed aim and turn angles in public fields. Shots follow
 * the animator rather than fireMode directly: when layer 2 is in the shoot state and the weapon's
 * cooldown has passed, a raycast from the gun's spawn point deals damage, pushes bodies and spawns
 * surface effects. With a PhotonView only the owner runs the AI; without one everything runs
 * locally.
 */
using UnityEngine;
using UnityEngine.AI;

public class TDKAI_Brain : MonoBehaviour
{
	/// <summary>
	/// When this is the same transform as Target, the agent stops DistanceToTarget away; otherwise
	/// it stops DistanceToWaypoint away. When it is null, the agent wanders through Freeroam
	/// instead.
	/// </summary>
	public Transform waypoint;
	public Transform Target;
	private Animator anim;
	private AnimatorStateInfo stateInfo;
	/// <summary>
	/// Applied to WeaponInfo.Damage on Hitmark hits only, after which the Hitmark's own
	/// DamageMultiplier is added rather than multiplied: Damage 20 at 0.5 gives 10, and a Hitmark
	/// value of 5 brings it to 15. CarHealth hits take the full Damage.
	/// </summary>
	public float DamageMultiplier = 0.5f;
	public float FireRateMultiplier = 0.5f;
	[Header("Weapon Settings")]
	public Transform Gun;
	public Transform HandPosition;
	/// <summary>
	/// Chooses which animator state name FireDetect treats as firing: "Shoot Rifle" or "Shoot
	/// Pistol".
	/// </summary>
	public bool GunIsRifle;
	private NavMeshAgent Agent;
	private CapsuleCollider CC;

	public GameObject MuzzleFlash;
	private float damage;
	public GameObject hitEffect;
	[Header("Firing Setting")]
	public float AudioVolume = 1;
	public float hitEffectDestroyTime = 1f;
	public string hitEffectTag = "HitBox";
	public GameObject missEffect;
	/// <summary>
	/// Lifetime used for the muzzle flash, the hit effect and every decal spawned by offline
	/// firing.
	/// </summary>
	public float missEffectDestroyTime = 1f;
	public GameObject BrickEffect;
	public GameObject MetalEffect;
	public GameObject woodEffect;
	public GameObject waterEffect;
	public GameObject glassEffect;
	public GameObject dirtEffect;
	public float timeToDestroyAfterHitting = 0.5f;

	[Header("Controlled Values")]
	public Health health;
	/// <summary>
	/// Agent stopping distance while the waypoint is the Target, so with the default the agent
	/// halts 10 units short of it.
	/// </summary>
	public float DistanceToTarget = 10f;
	public float DistanceToWaypoint = 2f;
	public float wanderRadius;
	public float wanderTimer;
	[Tooltip("The Movement Speed when walking")]
	public float walkSpeed = 2;
	[Tooltip("The Movement Speed when running")]
	public float RunSpeed = 5;
	[Tooltip("The turning Speed when moving")]
	public float turnSpeed = 5;
	[Tooltip("The Ground Check transform placed in player settings GameObject")]
	public float ShootingRange = 40f;
	/// <summary>
	/// Compared against the agent's remaining path length, not against a straight-line distance.
	/// </summary>
	public float RunningRange = 20f;
	[Tooltip("The offset for Direction in 'X' Detection")]
	public float OffsetX;
	[Tooltip("The offset for Direction in 'Y' Detection")]
	public float OffsetY;
	[Tooltip("The offset for Direction in 'X' Detection")]
	public float OffsetXcrouch;
	[Tooltip("The offset for Direction in 'Y' Detection")]
	public float OffsetYcrouch;
	[Tooltip("The offset for Anlge in 'X' Detection")]
	public float OffsetXAngle;

	[Header("Detection Values")]
	[Tooltip("The Movement Speed")]
	public float instantaneousSpeed;
	public float Angle;
	public float AngleY;
	float turn;
	public float Turn;
	float angle;
	[Tooltip("Aim mode will allow strafe mode while looking in camera direction")]
	public bool aimMode;
	public bool crouchMode;
	[HideInInspector]
	public bool hasTarget;
	float TurnY;
	Vector3 cross;
	Vector3 crossAngle;
	Vector3 crossY;
	/// <summary>
	/// Point one second ahead along the agent's current velocity, used as the movement heading.
	/// </summary>
	Vector3 newPos;
	float moveSpeed;
	[Tooltip("Assign the player model you are using. Must be placed as a child of this GameObject")]
	public Transform Player;
	Vector3 _position;
	Vector3 _direction;
	Vector3 current_pos;
	/// <summary>
	/// Starts at the world origin, so the first DetectSpeed reports the distance from the origin
	/// divided by that frame's deltaTime.
	/// </summary>
	Vector3 last_pos;
	Vector3 MoveTarget;
	private Rigidbody rb;
	float timer;
	[HideInInspector]
	public EnemyAlertBehavior enemyAlertBehavior;
	public bool canCover;
	public bool fireMode;

	/// <summary>
	/// Caches the components the per-frame methods use, so those methods depend on this having run.
	/// The agent, collider and animator are looked up without null checks.
	/// </summary>
	void Start()
	{
		enemyAlertBehavior = GetComponent<EnemyAlertBehavior>();
		Agent = GetComponent<NavMeshAgent>();
		rb = GetComponent<Rigidbody>();
		anim = Player.GetComponent<Animator>();
		CC = GetComponent<CapsuleCollider>();

		if (Gun)
		{
			// Marks the model, not this root object, as the gun's user.
			Gun.GetComponent<WeaponInfo>().GunUser = Player.gameObject;
		}
		if (enemyAlertBehavior)
		{
			// An EnemyAlertBehavior supplies the first waypoint; without one, waypoint keeps its
			// Inspector value.
			waypoint = enemyAlertBehavior.dummyPoint;
		}
	}

	/// <summary>
	/// Keeps the heading point and target angle updated at the physics rate, but only on the owning
	/// instance or when there is no PhotonView.
	/// </summary>
	void FixedUpdate()
	{
		if (GetComponent<PhotonView>())
		{
			if (GetComponent<PhotonView>().isMine)
			{
				RefreshDirectionAndAim();
			}
		}
		else
		{
			RefreshDirectionAndAim();
		}
	}

	void Update()
	{
		if (GetComponent<PhotonView>())
		{
			if (GetComponent<PhotonView>().isMine)
			{
				RunAI();
			}
			else
			{
				// Remote copies skip the AI but still replay shots from their animation state and
				// keep the gun snapped to the hand.
				if (Gun)
				{
					if (GunIsRifle)
					{
						FireDetect("Shoot Rifle");
					}
					else
					{
						FireDetect("Shoot Pistol");
					}
					if (Gun.transform.position != HandPosition.position)
					{
						Gun.rotation = HandPosition.rotation;
						Gun.position = HandPosition.position;
					}
				}
			}
		}
		else
		{
			RunAI();
		}
	}

	void RefreshDirectionAndAim()
	{
		// Reads Health through GetComponent rather than the health field, so it does not need the
		// Inspector assignment that RunAI relies on.
		if (GetComponent<Health>().alive)
		{
			DetectDirection();
			DetectRotationAngle();
		}
	}

	void RunAI()
	{
		if (health.alive)
		{
			if (waypoint)
			{
				MoveTarget = waypoint.position;
				Agent.SetDestination(waypoint.position);
				if (Target)
				{
					if (waypoint == Target)
					{
						// The agent stops DistanceToTarget short of the Target, for example 10
						// units, instead of walking into it.
						Agent.stoppingDistance = DistanceToTarget;
					}
					else
					{
						Agent.stoppingDistance = DistanceToWaypoint;
					}
				}
				else
				{
					Agent.stoppingDistance = DistanceToWaypoint;
				}
			}
			else
			{
				Freeroam();
			}

			// The capsule collider is off while the animator's InCover flag is set.
			CC.enabled = anim.GetBool("InCover") ? false : true;
			// Several steps read values written later in this sequence. DetectTurnAngle and
			// RotationFunc use newPos, instantaneousSpeed and aimMode from the previous pass or
			// from FixedUpdate, while DetectArea sees the fireMode just set by AggresiveTasks.
			// Reordering changes which frame's data each step sees.
			DetectRotationAngle();
			DetectRotationY();
			DetectTurnAngle();
			RotationFunc();
			DetectDirection();
			DetectSpeed();
			AggresiveTasks();
			SpeedChange();
			DetectArea();
		}
		else
		{
			// After death, the collider is disabled and the agent stopped only once the animator's
			// Dead flag is set; until then nothing in this method runs.
			if (Player.GetComponent<Animator>().GetBool("Dead"))
			{
				CC.enabled = false;
				Agent.Stop();
			}
		}
	}

	void Freeroam()
	{
		// timer persists across calls and resets only when a new point is chosen. With wanderTimer
		// 3 at 60 frames per second, a new point comes about every 180 frames; with wanderTimer 0
		// it changes every frame.
		timer += Time.deltaTime;

		if (timer >= wanderTimer)
		{
			MoveTarget = RandomNavSphere(transform.position, wanderRadius, -1);
			Agent.SetDestination(MoveTarget);
			timer = 0;
			// A zero stopping distance makes the agent walk right onto the wander point.
			Agent.stoppingDistance = 0;

		}
	}

	/// <summary>
	/// Picks a random point inside a sphere of radius dist around origin, then snaps it to the
	/// nearest NavMesh position within dist; a layermask of -1 allows every NavMesh area. For
	/// example, origin (0,0,0) with offset (3,1,-4) samples near (3,1,-4).
	/// </summary>
	public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
	{
		Vector3 randomDirection = Random.insideUnitSphere * dist;
		randomDirection += origin;

		NavMeshHit navHit;
		NavMesh.SamplePosition(randomDirection, out navHit, dist, layermask);

		return navHit.position;
	}

	void DetectArea()
	{
		if (canCover)
		{
			// Turns the Cover area index into a bit mask; index 3 would give 8.
			int areamask = 1 << NavMesh.GetAreaFromName("Cover");
			NavMeshHit hit;

			// Within 2 units of a Cover area and not firing, the AI crouches. Otherwise crouch is
			// cleared, unless the animator is already InCover, which keeps crouch held while in
			// cover.
			if (!fireMode && (NavMesh.SamplePosition(transform.position, out hit, 2f, areamask)))
			{
				crouchMode = true;
			}
			else
			{
				if (!anim.GetBool("InCover"))
				{
					crouchMode = false;
				}
			}
		}
	}

	void AggresiveTasks()
	{
		if (Gun)
		{
			if (Target)
			{
				aimMode = true;
				// fireMode turns on only when three conditions all hold: the target is within
				// ShootingRange, the animator's BZWep float is exactly 0, and hasTarget is true.
				// Any failing condition turns it off.
				if ((transform.position - Target.transform.position).sqrMagnitude < ShootingRange * ShootingRange)
				{

					if (Player.GetComponent<Animator>().GetFloat("BZWep") == 0)
					{
						if (hasTarget)
						{
							fireMode = true;
						}
						else
						{
							fireMode = false;
						}
					}
					else
					{
						fireMode = false;
					};
				}
				else
				{
					fireMode = false;
				}
			}
			else
			{
				aimMode = false;
				fireMode = false;
			}
			// The Shoot flag drives the animator into the shoot state that FireDetect watches, so
			// shots follow the animation rather than fireMode itself.
			anim.SetBool("Shoot", fireMode);

			// FireDetect runs every frame while there is a gun, even when fireMode is false, so
			// recoil recovery keeps running.
			if (GunIsRifle)
			{
				FireDetect("Shoot Rifle");
			}
			else
			{
				FireDetect("Shoot Pistol");
			}

			// Reparenting and snapping every frame keeps the gun fixed to the hand.
			Gun.parent = HandPosition;

			if (Gun.transform.position != HandPosition.position)
			{
				Gun.rotation = HandPosition.rotation;
				Gun.position = HandPosition.position;
			}

		}
	}

	void SpeedChange()
	{
		// Beyond RunningRange the agent runs; within it, it walks, or moves at half run speed
		// when its AISight is alerted.
		if (Agent.remainingDistance < RunningRange)
		{
			Agent.speed = GetComponentInChildren<AISight>().Alerted ? (RunSpeed / 2) : walkSpeed;
		}
		else
		{
			Agent.speed = RunSpeed;
		}
	}

	void DetectDirection()
	{
		// Example: velocity (2,0,0) at position (10,0,5) gives (12,0,5).
		newPos = Agent.velocity * 1 + Agent.transform.position;
	}

	void DetectSpeed()
	{
		current_pos = transform.position;
		// Example: moving 0.05 units in a 0.02 s frame gives 2.5 units per second.
		instantaneousSpeed = (current_pos - last_pos).magnitude / Time.deltaTime;
		last_pos = current_pos;
	}

	void DetectRotationY()
	{
		if (Target)
		{
			Vector3 direction = (Target.position) - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation(direction);
			Quaternion lookRotation = Quaternion.Lerp(Player.rotation, targetRotation, Time.deltaTime * 2f);
			targetRotation.y = 0;
			targetRotation.z = 0;
			// Angle between this transform's up axis and the target direction: 90 for a level
			// target, less when the target is above. With OffsetY 90, a level target gives AngleY
			// 0 and one at 60 degrees from up gives 30.
			TurnY = Vector3.Angle(transform.up, direction);
			crossY = Vector3.Cross(transform.up, direction);
			// Crouching or firing switches to the crouch offset.
			if (!crouchMode && !fireMode)
			{
				AngleY = -(TurnY - OffsetY);
			}
			else
			{
				AngleY = -(TurnY - OffsetYcrouch);
			}
		}

	}

	void DetectRotationAngle()
	{
		if (Target)
		{
			Vector3 direction = (Target.position) - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation(direction);
			targetRotation.x = 0;
			targetRotation.z = 0;
			Quaternion lookRotation = Quaternion.Lerp(Player.rotation, targetRotation, Time.deltaTime * 2f);

			// Compares the model against a partial lerp toward the yaw-only rotation; once the
			// model already matches it, turn is zeroed.
			if (Player.rotation != lookRotation)
			{
				turn = Vector3.Angle(Player.forward, direction);
				// The sign of the cross product's y tells the side: positive for a target to the
				// right, negative to the left. A target 30 degrees to the left gives turn -30 and,
				// with OffsetX 0, Angle -30.
				cross = Vector3.Cross(Player.forward, direction);

				if (cross.y < 0)
				{
					turn = -turn;
				}
			}
			else
			{
				turn = 0;
			}

			if (!crouchMode)
			{
				Angle = turn - OffsetX;
			}
			else
			{
				Angle = turn - OffsetXcrouch;
			}
		}
	}

	void RotationFunc()
	{
		// Outside aim mode, the model faces its movement heading once moving faster than 1 unit
		// per second. In aim mode, it yaws toward the Target and ignores height.
		if (!aimMode)
		{
			if (instantaneousSpeed > 1)
			{
				Vector3 direction = (newPos) - transform.position;
				Quaternion moveRotation = Quaternion.LookRotation(direction);
				// Lerping by deltaTime times turnSpeed closes a fraction of the gap each frame:
				// turnSpeed 5 at 0.016 s closes about 8%.
				Player.rotation = Quaternion.Lerp(Player.rotation, moveRotation, Time.deltaTime * turnSpeed);
			}
		}
		else
		{
			if (Target)
			{
				// Within 1 unit of the Target (squared distance 1), the model keeps its current
				// rotation.
				if ((transform.position - Target.transform.position).sqrMagnitude > 1.0f)
				{
					var heading = Target.position - Player.position;
					heading.y = 0;
					Quaternion targetRotation = Quaternion.LookRotation(heading);
					Player.rotation = Quaternion.Lerp(Player.rotation, targetRotation, Time.deltaTime * turnSpeed);

				}
			}
		}

	}

	void DetectTurnAngle()
	{
		// Computed only when there is a waypoint. The result is the signed angle between the
		// model's facing and its heading, zero while nearly still, minus OffsetXAngle.
		if (waypoint)
		{
			Vector3 direction = (newPos) - transform.position;
			Quaternion moveRotation = Quaternion.LookRotation(direction);
			moveRotation.x = 0;
			moveRotation.z = 0;
			Quaternion lookRotation = Quaternion.Lerp(Player.rotation, moveRotation, Time.deltaTime * turnSpeed);

			if (instantaneousSpeed > 1)
			{
				angle = Vector3.Angle(Player.forward, direction);
				crossAngle = Vector3.Cross(Player.forward, direction);

				if (crossAngle.y < 0)
				{
					angle = -angle;
				}
			}
			else
			{
				angle = 0;
			}

			Turn = angle - OffsetXAngle;
		}
	}

	void FireDetect(string StateName)
	{
		// The shoot states must be on animator layer index 2. During a transition, the current
		// state is the one being left, so firing waits for the shoot state itself.
		stateInfo = anim.GetCurrentAnimatorStateInfo(2);

		if (stateInfo.IsName(StateName))
		{
			// nextFire is a timestamp on WeaponInfo: a shot at Time.time 3.00 with fireRate 0.1
			// sets it to 3.10, allowing at most one shot or click per fireRate seconds.
			if (Time.time > Gun.GetComponent<WeaponInfo>().nextFire)
			{
				if (Gun.GetComponent<WeaponInfo>().AmmoLeft > 0)
				{
					// Without a PhotonView the shot is resolved locally. Otherwise firingPhoton
					// handles it, and it does nothing on copies that are not the owner.
					if (!GetComponent<PhotonView>())
					{
						firing();

						Gun.GetComponent<WeaponInfo>().currentRecoilZPos -= Gun.GetComponent<WeaponInfo>().recoilAmount;
						Gun.GetComponent<WeaponInfo>().BulletSpray();
					}
					else
					{
						firingPhoton();

						Gun.GetComponent<WeaponInfo>().currentRecoilZPos -= Gun.GetComponent<WeaponInfo>().recoilAmount;
						Gun.GetComponent<WeaponInfo>().BulletSpray();
					}
				}
				else
				{
					Gun.GetComponent<WeaponInfo>().currentRecoilZPos = Mathf.SmoothDamp(Gun.GetComponent<WeaponInfo>().currentRecoilZPos, 0,
						ref Gun.GetComponent<WeaponInfo>().currentRecoilZPosV, Gun.GetComponent<WeaponInfo>().recoilRecoverTime);
				}

				// Ammo, cooldown and sound update here on every copy that runs this method,
				// including remote copies that reach it from Update, so each client tracks them
				// itself.
				if (Gun.GetComponent<WeaponInfo>().AmmoLeft > 0)
				{
					Gun.GetComponent<WeaponInfo>().nextFire = Time.time + Gun.GetComponent<WeaponInfo>().fireRate;
					AudioSource.PlayClipAtPoint(Gun.GetComponent<WeaponInfo>().gunShot, this.transform.position, AudioVolume);
					Gun.GetComponent<WeaponInfo>().AmmoLeft--;
				}
				else
				{
					// An empty gun still waits fireRate and plays EmptyShot, at a fixed volume of
					// 1 instead of AudioVolume.
					Gun.GetComponent<WeaponInfo>().nextFire = Time.time + Gun.GetComponent<WeaponInfo>().fireRate;
					AudioSource.PlayClipAtPoint(Gun.GetComponent<WeaponInfo>().EmptyShot, this.transform.position, 1f);
				}

			}
		}
		else
		{
			// Leaving the shoot state zeroes the weapon's X and Y rotation.
			Gun.GetComponent<WeaponInfo>().XRotation = 0;
			Gun.GetComponent<WeaponInfo>().YRotation = 0;
		}

		// Recoil eases back toward zero over recoilRecoverTime on every call; on a frame where an
		// empty gun clicks, it is eased twice.
		Gun.GetComponent<WeaponInfo>().currentRecoilZPos = Mathf.SmoothDamp(Gun.GetComponent<WeaponInfo>().currentRecoilZPos, 0,
			ref Gun.GetComponent<WeaponInfo>().currentRecoilZPosV, Gun.GetComponent<WeaponInfo>().recoilRecoverTime);

	}

	/// <summary>
	/// Offline shot: spawns a muzzle flash, then casts a ray of unlimited length along the spawn
	/// point's forward axis and reacts to the first collider hit.
	/// </summary>
	void firing()
	{
		GameObject MuzzleFlashInstance = Instantiate(MuzzleFlash, Gun.GetComponent<WeaponInfo>().bulletspawn.position, Gun.GetComponent<WeaponInfo>().bulletspawn.rotation);
		Destroy(MuzzleFlashInstance, missEffectDestroyTime);
		Ray ray = new Ray(Gun.GetComponent<WeaponInfo>().bulletspawn.position, Gun.GetComponent<WeaponInfo>().bulletspawn.forward);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{

			// CarHealth targets take the weapon's full Damage with no multiplier. They can still
			// get a decal below when they have no Hitmark.
			if (hit.collider.GetComponent<CarHealth>())
			{
				damage = Gun.GetComponent<WeaponInfo>().Damage;
				hit.collider.GetComponent<CarHealth>().Takedamage(damage);
			}

			if (hit.collider.gameObject.GetComponent<Hitmark>())
			{
				// Hits on this AI's own body parts spawn nothing and deal no damage.
				if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != gameObject)
				{
					GameObject HitEffectInstance = Instantiate(hitEffect, hit.point, transform.rotation);
					Destroy(HitEffectInstance, missEffectDestroyTime);
					if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive)
					{
						// A victim with a PhotonView is damaged through a buffered RPC to all
						// clients; otherwise its Health is called directly.
						if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
						{
							damage = Gun.GetComponent<WeaponInfo>().Damage * DamageMultiplier;
							hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, (damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier), false);
						}
						else
						{
							damage = Gun.GetComponent<WeaponInfo>().Damage * DamageMultiplier;
							hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier, false);
						}
					}
				}
			}
			else
			{
				if (hit.collider)
				{
					if (hit.collider.gameObject.GetComponent<Rigidbody>())
					{
						// Only non-kinematic bodies are pushed, with force 25 along the direction
						// from this AI to the hit object's origin.
						if (!hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic)
						{
							Vector3 Direction = hit.transform.position - transform.position;
							Direction = Direction.normalized;
							hit.rigidbody.AddForce(Direction * 25);
						}
					}

					// Decals sit 0.01 units off the surface along its normal and face out of it.
					// Colliders without a SurfaceType get missEffect.
					if (!hit.collider.GetComponent<SurfaceType>())
					{
						GameObject DecalInstance = Instantiate(missEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
						Destroy(DecalInstance, missEffectDestroyTime);
					}
					else
					{
						// A SurfaceType value matching none of these six branches spawns no decal.
						if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
						{
							GameObject DecalInstance = Instantiate(BrickEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.metal)
						{
							GameObject DecalInstance = Instantiate(MetalEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
						{												
							GameObject DecalInstance = Instantiate(woodEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
						{
							GameObject DecalInstance = Instantiate(waterEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
						{												
							GameObject DecalInstance = Instantiate(glassEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
						{							
							GameObject DecalInstance = Instantiate(dirtEffect, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal));
							Destroy(DecalInstance, missEffectDestroyTime);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Networked shot for the owning instance, using the same ray and damage rules as firing.
	/// Effects are spawned through PhotonNetwork by prefab name with no destroy timer here, and
	/// CarHealth damage goes through the hit object's PhotonView.
	/// </summary>
	void firingPhoton()
	{
		if (GetComponent<PhotonView>().isMine)
		{
			GameObject MuzzleFlashInstance = PhotonNetwork.Instantiate(MuzzleFlash.name, Gun.GetComponent<WeaponInfo>().bulletspawn.position, Gun.GetComponent<WeaponInfo>().bulletspawn.rotation, 0);
			Ray ray = new Ray(Gun.GetComponent<WeaponInfo>().bulletspawn.position, Gun.GetComponent<WeaponInfo>().bulletspawn.forward);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.GetComponent<CarHealth>())
				{
					damage = Gun.GetComponent<WeaponInfo>().Damage;
					hit.collider.GetComponent<PhotonView>().RPC("Takedamage",PhotonTargets.AllBuffered, damage);
				}
				if (hit.collider.gameObject.GetComponent<Hitmark>())
				{
					if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != gameObject)
					{
						GameObject HitEffectInstance = PhotonNetwork.Instantiate(hitEffect.name, hit.point, transform.rotation, 0);
						if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive)
						{
							damage = Gun.GetComponent<WeaponInfo>().Damage * DamageMultiplier;
							if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
							{
								hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, (damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier), false);
							}
							else
							{
								hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier, false);
							}
						}
					}
				}
				else
				{
					// Unlike firing, there is no kinematic check, and the push force is 500.
					if (hit.collider.gameObject.GetComponent<Rigidbody>())
					{
						Vector3 Direction = hit.transform.position - transform.position;
						Direction = Direction.normalized;
						hit.rigidbody.AddForce(Direction * 500);
					}

					if (!hit.collider.GetComponent<SurfaceType>())
					{
						GameObject DecalInstance = PhotonNetwork.Instantiate(missEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
					}
					else
					{
						if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
						{
							GameObject DecalInstance = PhotonNetwork.Instantiate(BrickEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.metal)
						{
							GameObject DecalInstance = PhotonNetwork.Instantiate(MetalEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
						{							
							GameObject DecalInstance = PhotonNetwork.Instantiate(woodEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
						{							
							GameObject DecalInstance = PhotonNetwork.Instantiate(waterEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
						{							
							GameObject DecalInstance = PhotonNetwork.Instantiate(glassEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
						else if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
						{							
							GameObject DecalInstance = PhotonNetwork.Instantiate(dirtEffect.name, hit.point + hit.normal * 0.01f, Quaternion.LookRotation(hit.normal), 0);
						}
					}
				}
			}
		}
	}
}
