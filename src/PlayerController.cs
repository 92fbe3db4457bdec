/*
 * Drives one of two players each frame: it reads that player's input axes, changes the input
 * according to the active power-up, and moves a CharacterController2D. Movement can be free,
 * sliding on ice, bump knockback, a jump or a conveyor-belt push. The player index comes from the
 * object's layer in Awake and selects the input axes, the cursor sprite and the death counter. A
 * contact with the other player goes through OnCollide to Bump, and the resulting knockback
 * replaces input movement until friction drains it; a jump also blocks input until its simulated
 * height returns to zero. Land modifiers are counted through duplicate entries in a list, so each
 * AddLandModifier needs a matching RemoveLandModifier, and Spawn ends by calling Reset.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// GetComponent in Awake relies on this attribute to guarantee that the controller is present.
/// </summary>
[RequireComponent(typeof(CharacterController2D))]
public class PlayerController : MonoBehaviour
{
	#region INTERNAL_TYPES

	/// <summary>
	/// Only one power-up is active at a time. Update reverses input for INVERT_DIR, zeroes it for
	/// PARALYSIS and scales the move for the speed types; BOUNCE_UP stops knockback from moving
	/// this player.
	/// </summary>
	public enum POWERUPTYPE
	{
		RANDOM = 0, // Inutilise, et des qu'il est utilise, ce doit etre choisi au hasard
		NONE = 1,
		INVERT_DIR = 2,
		SPEED_UP = 3,
		SPEED_DOWN = 4,
		BOUNCE_UP = 5,
		PARALYSIS = 6,
	}

	/// <summary>
	/// GLUE and ICE change speed and sliding while they are held; each TAPIS value pushes the
	/// player a fixed amount per second in its direction.
	/// </summary>
	public enum LANDMODIFIER
	{
		GLUE = 0,
		ICE = 1,
		TAPIS_LEFT = 2,
		TAPIS_RIGHT = 3,
		TAPIS_UP = 4,
		TAPIS_DOWN = 5,
	};

	public GameObject animKill;
	public GameObject animElectrocute;
	public GameObject animFall;

	#endregion

	#region INTERNAL_MEMBERS

	/// <summary>
	/// Recomputed every frame in Update; it is false while a bump or a jump is in progress.
	/// </summary>
	private bool canMove = true;
	public float speed = 1.0f;
	public POWERUPTYPE powerUpType = POWERUPTYPE.NONE;
	/// <summary>
	/// 1 when the object is on layer 9, otherwise 2; it is set only in Awake.
	/// </summary>
	private int playerNumber;
	/// <summary>
	/// May hold duplicates, because each Add appends, so overlapping areas of the same kind are
	/// counted separately.
	/// </summary>
	public List<LANDMODIFIER> modifierList = new List<LANDMODIFIER>();


	public bool iceSkatting = false; // Contolling if braking is possible on ice
	private float tapisSpeed = 5.0f;
	private float iceFactor = 15.0f;
	/// <summary>
	/// The last input displacement for one frame, already scaled by deltaTime; it is the base for
	/// ice sliding and the source of the jump direction.
	/// </summary>
	public Vector3 previousSpeed = Vector3.zero;

	public CharacterController2D characterController;

	/// <summary>
	/// Subtracted from speed once while at least one GLUE entry is in modifierList.
	/// </summary>
	private float glueSpeedSubstraction = 8.0f;


	/// <summary>
	/// Knockback velocity in units per second; a nonzero value means a bump is still being
	/// resolved.
	/// </summary>
	private Vector3 bumpSpeed = new Vector2(0, 0);
	public float bumpForceCoef = 6.5f;
	/// <summary>
	/// Applied as coef·dt²/2 per frame: at dt = 0.02 that is 10000 × 0.0004 × 0.5 = 2 units per
	/// second removed each frame.
	/// </summary>
	public float bumpFrictionCoef = 10000;

	// ClignoteSprite en pause : Passe a Zero lors du debut du power up, ou bien lors de l'invincibilite suite a la mort
	private float elaspedTimeSinceSpawn = -1.0f;
	private float elaspedTimeSinceBlink = -1.0f;
	public float blinkTime = 5.0f;

	/// <summary>
	/// Seconds left on the current power-up; Update counts it down only while powerUpType is not
	/// NONE.
	/// </summary>
	public float remainingPowerUpTime = -1.0f;
	private Animator animator;

	public float jumpVitesseInit = 15;
	private float jumpForce = -1.0f; // Si -1, on saute pas
	private float jumpGravity = 100;
	/// <summary>
	/// Unit direction of horizontal jump travel, scaled by jumpForce each frame.
	/// </summary>
	private Vector3 jumpVelocity = Vector3.zero;
	/// <summary>
	/// Simulated vertical speed and height of the jump. The height only offsets and scales the
	/// sprite; the controller stays on the ground plane.
	/// </summary>
	float jumpVz;
	float jumpPz;


	//Sprites a activer selon le power up

	private Dictionary<string, SpriteRenderer> powerupEmoticons = new Dictionary<string, SpriteRenderer>();
	private Dictionary<string, SpriteRenderer> cursors = new Dictionary<string, SpriteRenderer>();

	#endregion

	#region METHODS

	// Use this for initialization
	public void Awake()
	{

		playerNumber = gameObject.layer == 9 ? 1 : 2;
		characterController = GetComponent<CharacterController2D>();
		animator = GetComponentInChildren<Animator>();
		// Every contact the controller reports is routed to OnCollide, which handles bumps between
		// players.
		characterController.onControllerCollidedEvent += (hit) =>
		{
			OnCollide(hit);
		};

		// On desactive les icones de power-ups pour le moment
		foreach (SpriteRenderer elem in GetComponentsInChildren<SpriteRenderer>())
		{
			// Tagged children are indexed by object name, and UpdatePowerUpEmoticons and
			// UpdateCursor look them up by these names.
			if (elem.gameObject.tag == "Powerup")
			{
				powerupEmoticons[elem.gameObject.name] = elem;
				elem.gameObject.SetActive(false);
			}
			else if (elem.gameObject.tag == "Curseur")
			{
				cursors[elem.gameObject.name] = elem;
				elem.gameObject.SetActive(false);
			}
		}
	}



	// Update is called once per frame
	public void Update()
	{
		// The axis names depend on playerNumber, so each player reads its own bindings.
		var hori = Input.GetAxis(_GetHorizontalAxis());
		var vert = Input.GetAxis(_GetVerticalAxis());

		if (powerUpType == POWERUPTYPE.INVERT_DIR)
		{
			hori *= -1.0f;
			vert *= -1.0f;
		}
		else if (powerUpType == POWERUPTYPE.PARALYSIS)
		{
			hori = 0.0f;
			vert = 0.0f;
		}

		Vector3 dir = new Vector3(hori, vert, 0);

		canMove = true;

		// Diagonal input is scaled by 0.71, which is about 1/√2. A full (1, 1) becomes (0.71,
		// 0.71), with a length of about 1.0, so diagonal movement is not faster than straight
		// movement.
		if (dir.x != 0 && dir.y != 0)
		{
			dir.x *= 0.71f;
			dir.y *= 0.71f;
		}

		// Knockback takes over from input. It decays by a fixed friction step each frame and snaps
		// to zero once a step would overshoot.
		if (bumpSpeed != Vector3.zero)
		{
			canMove = false;

			// Under BOUNCE_UP the knockback still decays but does not move this player.
			if (powerUpType != POWERUPTYPE.BOUNCE_UP)
				characterController.move(bumpSpeed * Time.deltaTime);
			float friction = bumpFrictionCoef * Time.deltaTime * Time.deltaTime * 0.5f;
			// Comparing squared values avoids a square root; once the remaining speed is no larger
			// than one step, subtracting would reverse its direction.
			if (bumpSpeed.sqrMagnitude <= friction * friction)
			{
				bumpSpeed = Vector3.zero;
			}
			else
			{
				bumpSpeed -= bumpSpeed.normalized * friction;
			}
		}

		if (jumpForce > -1.0f)
		{
			canMove = false;
		}

		if (canMove)
		{

			Vector3 speedSum = Vector3.zero;
			// On ice, input only nudges last frame's displacement by iceFactor·dt². The result is
			// clamped to the normal per-frame distance speed·dt, so the player keeps sliding and
			// turns slowly.
			if (iceSkatting)
			{
				speedSum = previousSpeed + dir * iceFactor * Time.deltaTime * Time.deltaTime;
				if (speedSum.sqrMagnitude > speed * speed * Time.deltaTime * Time.deltaTime)
				{
					speedSum.Normalize();
					speedSum *= speed * Time.deltaTime;
				}
			}
			else
			{
				speedSum = dir * speed * Time.deltaTime;
			}

			// Only updated when input moved the player, so Jump and ice reuse the last direction
			// chosen freely. Kept before the power-up factor, so ice scales it once.
			previousSpeed = speedSum;

			// The factors are read from GameSettings on every frame.
			if (powerUpType == POWERUPTYPE.SPEED_DOWN)
			{
				speedSum *= GameSettings.instance.powerUpSpeedDownFactor;
			}
			else if (powerUpType == POWERUPTYPE.SPEED_UP)
			{
				speedSum *= GameSettings.instance.powerUpSpeedUpFactor;
			}




			characterController.move(speedSum);
		}


		// These calls run every frame whatever canMove is, so conveyor belts still carry a player
		// who is bumped or jumping.
		UpdateAnim(dir);
		UpdatePowerUpEmoticons();
		UpdateCursor();
		UpdateLandModifier();


		//update temps invincibilite et clignotement
		if (elaspedTimeSinceSpawn > -1.0f && elaspedTimeSinceSpawn <= blinkTime)
		{

			// While blinking is running, the first child sprite is toggled every 0.07 s, which
			// gives about 71 toggles over the default 5 s.
			elaspedTimeSinceBlink += Time.deltaTime;
			elaspedTimeSinceSpawn += Time.deltaTime;

			if (elaspedTimeSinceBlink >= 0.07f)
			{
				SpriteRenderer toggleSprite = gameObject.GetComponentInChildren<SpriteRenderer>();
				toggleSprite.enabled = !toggleSprite.enabled;
				elaspedTimeSinceBlink = 0f;
			}
		}


		//Stop clignotement
		if (elaspedTimeSinceSpawn > -1.0f && elaspedTimeSinceSpawn > blinkTime)
		{
			// After blinkTime the timer returns to its idle value of -1, and the sprite is forced
			// visible whatever state the last toggle left it in.
			elaspedTimeSinceSpawn = -1;
			SpriteRenderer toggleSprite = gameObject.GetComponentInChildren<SpriteRenderer>();
			toggleSprite.enabled = true;
		}

		//saut + ombre

		if (jumpForce > -1.0f)
		{
			// Euler step. With the defaults (vertical speed 15, gravity 100), the height peaks
			// near 1.1 after about 0.15 s and returns to zero after about 0.3 s.
			jumpVz -= Time.deltaTime * jumpGravity;

			SpriteRenderer characterSprite = gameObject.GetComponentInChildren<SpriteRenderer>();
			Vector3 characterPos = characterSprite.transform.position;

			// The previous height is removed before the new one is added, so the sprite is lifted
			// from its ground position without drifting.
			characterPos.y -= jumpPz;


			// Clamping at zero ends the jump on the frame in which the height would become
			// negative.
			jumpPz = Mathf.Max(jumpPz + jumpVz * Time.deltaTime, 0);

			characterPos.y += jumpPz;

			Vector3 charSpriteScale = characterSprite.transform.localScale;
			// The sprite grows with height; at a height of 1 it is drawn at 1.4 times its size.
			charSpriteScale.x = 1f + jumpPz * 0.4f;
			charSpriteScale.y = 1f + jumpPz * 0.4f;

			characterSprite.transform.position = characterPos;
			characterSprite.transform.localScale = charSpriteScale;

			// Horizontal travel moves at jumpForce units per second along the stored direction.
			characterController.move(jumpVelocity * jumpForce * Time.deltaTime);
			//On peut se deplacer apres le saut.
			//si on s'est deplace, on doit continuer dans la meme direction.
			if (jumpPz == 0){
				// Clearing the flag lets input movement resume on the next frame.
				jumpForce = -1.0f;
				// On reactive les collisions entre CHARACTER & OBSTACLES_BARRIER
				Physics2D.IgnoreLayerCollision(characterController.gameObject.layer, 11, false);

				canMove = true;
			}
		}


		if (powerUpType != POWERUPTYPE.NONE)
		{
			// Expiry is checked after the power-up has been used, so it still applies on the frame
			// its time runs out.
			remainingPowerUpTime -= Time.deltaTime;
			if (remainingPowerUpTime <= 0)
			{
				powerUpType = POWERUPTYPE.NONE;
			}
		}
	}

	/// <summary>
	/// Sets the running flag from any nonzero input and mirrors the animator's object through its x
	/// scale. Moving right makes scale.x negative, moving left makes it positive, and no horizontal
	/// input keeps the current facing.
	/// </summary>
	void UpdateAnim(Vector3 dir)
	{
		if (null != animator)
		{
			if (Mathf.Abs(dir.x) > 0.0f || Mathf.Abs(dir.y) > 0.0f)
			{
				animator.SetBool("isRunning", true);
			}
			else
			{
				animator.SetBool("isRunning", false);
			}

			Vector3 scale = animator.gameObject.transform.localScale;

			if ((dir.x > 0.0f && scale.x >= 0.0f) || (dir.x < 0.0f && scale.x < 0.0f))
			{
				scale.x *= -1;
			}

			animator.gameObject.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Hides every power-up icon, then shows the one named for the active type if Awake found a
	/// child with that name.
	/// </summary>
	void UpdatePowerUpEmoticons()
	{
		string strSelectedEmoticon = string.Empty;
		switch (powerUpType)
		{
			case POWERUPTYPE.BOUNCE_UP:
				strSelectedEmoticon = "champ_force";
				break;
			case POWERUPTYPE.INVERT_DIR:
				strSelectedEmoticon = "embrouille";
				break;
			case POWERUPTYPE.PARALYSIS:
				strSelectedEmoticon = "stop";
				break;
			case POWERUPTYPE.SPEED_DOWN:
				strSelectedEmoticon = "speed_down";
				break;
			case POWERUPTYPE.SPEED_UP:
				strSelectedEmoticon = "speed_up";
				break;
			default: break;
		}

		foreach (KeyValuePair<string, SpriteRenderer> elem in powerupEmoticons)
		{
			elem.Value.gameObject.SetActive(false);
		}

		if (powerupEmoticons.ContainsKey(strSelectedEmoticon))
		{
			powerupEmoticons[strSelectedEmoticon].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Requires children named curseur01 and curseur02 and tagged Curseur, because the dictionary
	/// indexer throws when a key is missing. It runs every frame but only ever activates.
	/// </summary>
	void UpdateCursor(){
		if (playerNumber == 1)
			cursors["curseur01"].gameObject.SetActive(true);
		else
			cursors["curseur02"].gameObject.SetActive(true);
	}

	/// <summary>
	/// Maps the player index to Input Manager axis names.
	/// </summary>
	private String _GetHorizontalAxis()
	{
		return playerNumber == 1 ? "Horizontal" : playerNumber == 2 ? "Horizontal2" : "NoHorizontalAxis";
	}

	private String _GetVerticalAxis()
	{
		return playerNumber == 1 ? "Vertical" : playerNumber == 2 ? "Vertical2" : "NoVerticallAxis";
	}

	/// <summary>
	/// Both players are pushed apart along the line between their centres, with a strength
	/// proportional to that distance. Each side's push is doubled if the other player's controller
	/// is moving.
	/// </summary>
	void OnCollide(RaycastHit2D hit)
	{

		if (hit.collider.gameObject.gameObject.tag == "Player")
		{
			Vector3 pushDirection = this.transform.position - hit.collider.gameObject.transform.position;

			PlayerController secondPlayer = hit.collider.gameObject.GetComponent<PlayerController>();

			hit.collider.gameObject.GetComponent<PlayerController>().Bump(pushDirection, characterController.velocity != Vector3.zero);
			Bump(-pushDirection, secondPlayer.characterController.velocity != Vector3.zero);
		}
	}

	/// <summary>
	/// Replaces any knockback in progress. For example, a separation of 1 unit with a moving
	/// partner gives 1 × 6.5 × 2 = 13 units per second away from the partner.
	/// </summary>
	public void Bump(Vector3 direction, bool isMoving)
	{
		bumpSpeed = -direction * bumpForceCoef * (isMoving ? 2 : 1);
        AudioManager.instance.PlaySound(AudioManager.SOUND.BOUNCE);
	}

	/// <summary>
	/// Applies the effect only when the first entry of a kind arrives, then always appends, so the
	/// list works as a reference count. For example, entering two overlapping ice areas sets
	/// iceSkatting once and leaves two ICE entries.
	/// </summary>
	public void AddLandModifier(PlayerController.LANDMODIFIER mod)
	{
		if (!modifierList.Contains(mod))
		{
			switch (mod)
			{
				case LANDMODIFIER.ICE:
					iceSkatting = true;
					break;
				case LANDMODIFIER.GLUE:
					speed -= glueSpeedSubstraction;
					break;
			}
		}

		modifierList.Add(mod);
	}

	/// <summary>
	/// Removes one entry and undoes the effect only when no entry of that kind remains, so leaving
	/// one of two ice areas keeps the player sliding.
	/// </summary>
	public void RemoveLandModifier(PlayerController.LANDMODIFIER mod)
	{
		modifierList.Remove(mod);

		if (!modifierList.Contains(mod))
		{
			switch (mod)
			{
				case LANDMODIFIER.ICE:
					iceSkatting = false;
					break;
				case LANDMODIFIER.GLUE:
					speed += glueSpeedSubstraction;
					break;
			}
		}
	}

	/// <summary>
	/// Adds each distinct conveyor kind once, however many duplicates the list holds, so opposite
	/// belts cancel out. For example, TAPIS_LEFT plus TAPIS_UP moves the player (-5, 5) units per
	/// second; GLUE and ICE add nothing here.
	/// </summary>
	public void UpdateLandModifier()
	{
		List<PlayerController.LANDMODIFIER> usedModifier = new List<LANDMODIFIER>();
		var movement = Vector3.zero;

		foreach (var mod in modifierList)
		{
			if (!usedModifier.Contains(mod))
			{
				switch (mod)
				{
					case LANDMODIFIER.TAPIS_LEFT:
						movement.x -= tapisSpeed;
						break;
					case LANDMODIFIER.TAPIS_RIGHT:
						movement.x += tapisSpeed;
						break;
					case LANDMODIFIER.TAPIS_UP:
						movement.y += tapisSpeed;
						break;
					case LANDMODIFIER.TAPIS_DOWN:
						movement.y -= tapisSpeed;
						break;
				}
				usedModifier.Add(mod);
			}
		}

		characterController.move(movement * Time.deltaTime);
	}

	/// <summary>
	/// Hides the first child sprite, disables the first child collider and deactivates the whole
	/// object; Reset turns these back on.
	/// </summary>
	public void Desactive()
	{
		SpriteRenderer toggleSprite = gameObject.GetComponentInChildren<SpriteRenderer>();
		toggleSprite.enabled = false;

		Collider2D toggleCollider = gameObject.GetComponentInChildren<Collider2D>();
		toggleCollider.enabled = false;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only a respawn after a death starts the blinking timers; Reset then restores components and
	/// clears modifiers and the power-up.
	/// </summary>
	public void Spawn(GameObject spawn, bool wasDead)
	{
		gameObject.SetActive(true);
		gameObject.transform.localPosition = spawn.transform.position;

		if (wasDead)
		{
			elaspedTimeSinceSpawn = 0.0f;
			elaspedTimeSinceBlink = 0.0f;
		}
		Reset();

	}

	public void Reset()
	{

		// Passing true includes inactive children, so renderers under hidden objects are
		// re-enabled too, although their objects stay inactive.
		SpriteRenderer[] toggleSprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (SpriteRenderer toggleSprite in toggleSprites)
		{
			toggleSprite.enabled = true;
		}

		Collider2D[] toggleColliders = gameObject.GetComponentsInChildren<Collider2D>(true);
		foreach (Collider2D toggleCollider in toggleColliders)
		{
			toggleCollider.enabled = true;
		}

		// On vide la liste
		foreach (LANDMODIFIER mod in modifierList.ToList<PlayerController.LANDMODIFIER>())
		{
			// Iterates over a copy because RemoveLandModifier changes the list. Removing the
			// entries one by one undoes the glue and ice effects, which Clear alone would not do.
			RemoveLandModifier(mod);
		}
		modifierList.Clear();

		powerUpType = POWERUPTYPE.NONE;
	}

	public void Kill()
	{
        Desactive();
		// Places the kill effect at the player's x and y, keeps the prefab's own z, and destroys
		// the effect after 2 seconds.
		GameObject animation = (GameObject)Instantiate(animKill);
		Vector3 pos = animation.transform.position;

		pos.x = this.transform.position.x;
		pos.y = this.transform.position.y;

		animation.transform.position = pos;

		Destroy(animation, 2.0f);

		if (playerNumber == 1)
		{
			GameData.instance.nbDeathJ1++;
		}
		else
		{
			GameData.instance.nbDeathJ2++;
		}
		LevelManager.instance.WaitAndSpawnPlayer(gameObject, 1.0f);

        AudioManager.instance.PlaySound(playerNumber == 1 ? AudioManager.SOUND.CHARACTER_KILL_P1 : AudioManager.SOUND.CHARACTER_KILL_P2);
		
	}

	/// <summary>
	/// Follows the same sequence as Kill, with the electrocution effect kept for 1 second and the
	/// laser sound.
	/// </summary>
	public void Electrocute()
	{
		Desactive();
		GameObject animation = (GameObject)Instantiate(animElectrocute);
		Vector3 pos = animation.transform.position;

		pos.x = this.transform.position.x;
		pos.y = this.transform.position.y;

		animation.transform.position = pos;

		Destroy(animation, 1.0f);

		if (playerNumber == 1)
		{
			GameData.instance.nbDeathJ1++;
		}
		else
		{
			GameData.instance.nbDeathJ2++;
		}
		LevelManager.instance.WaitAndSpawnPlayer(gameObject, 1.0f);
        AudioManager.instance.PlaySound(AudioManager.SOUND.LASER_HIT);
	}

	/// <summary>
	/// Unlike Kill and Electrocute, this method requests no respawn. The fall animation receives
	/// the trap position and this player, and its script calls LevelManager.SpawnPlayer once the
	/// shrink finishes.
	/// </summary>
	public void Fall(Vector3 positionChutte)
	{
        Desactive();
        GameObject animation = (GameObject)Instantiate(animFall);
		Vector3 pos = animation.transform.position;

		pos.x = this.transform.position.x;
		pos.y = this.transform.position.y;

		animation.transform.position = pos;

		TrappeAnimationScript script = animation.GetComponentInChildren<TrappeAnimationScript>();
		script.setPositionTrappe(positionChutte);
		script.setPlayer(this.gameObject);


        AudioManager.instance.PlaySound(playerNumber == 1 ? AudioManager.SOUND.CHARACTER_KILL_P1 : AudioManager.SOUND.CHARACTER_KILL_P2);

		if (playerNumber == 1)
		{
			GameData.instance.nbDeathJ1++;
		}
		else
		{
			GameData.instance.nbDeathJ2++;
		}
	}

	// Method to trigger the jump of the player
	// force is used for a multiplier on distance traveled
	public void Jump (float force)
	{
		Physics2D.IgnoreLayerCollision(characterController.gameObject.layer, 11, true); // On ignore les collisions entre CHARACTER & OBSTACLES_BARRIER

		// Update keeps input blocked for as long as jumpForce stays above -1.
		canMove = false;

		// A zero previousSpeed normalizes to zero, so a player who was standing still jumps in
		// place.
		var vel = previousSpeed;
		vel.z = 0.0f;

		jumpVelocity = vel.normalized;
		// Any value above -1 marks a jump as active; a force of -1 or less starts no jump.
		jumpForce = force;
		jumpVz = jumpVitesseInit;
		jumpPz = 0;
	}
	
	#endregion

}
