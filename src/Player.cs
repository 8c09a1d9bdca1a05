/*
 * Drives the player each frame during GAMEPLAY: a downward push while airborne, keyboard movement
 * off Android, and the on-screen fire, reload and scope buttons. A fire press passes through
 * shoot, which checks enableShoot, then ReloadGun, then the rate limit against beginShootTime,
 * before doShoot casts a ray and sends ApplyDamage to whatever it hits. Ammo and clip counts live
 * in GameData, indexed by curSelectedGun. Arm textures, buttons and the sight object are static,
 * so they are created or found only once and then reused. initPlay must run before Update, because
 * it sets cc and the textures and buttons that Update reads.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
        /// <summary>
        /// Minimum seconds between shots; at 0.2, shoot allows at most five shots a second.
        /// </summary>
        public static float ShootingInterval = 0.2f;

        private void Awake ()
		{
				// Cached once so doShoot can play the muzzle effect without a lookup on every
				// shot.
				fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem> ();
		}

		public Transform shootPos;
		private Quaternion lowerBodyDeltaRotation;
		Quaternion qq;
		CharacterController cc;

        public GameObject[] armGuiTextureObjs;
        /// <summary>
        /// Static, so initPlay instantiates each arm texture only once and any later call reuses
        /// the first copies.
        /// </summary>
        private static GUITexture armGuiTextures0;
        private static GUITexture armGuiTextures1;

        /// <summary>
        /// Maps a pixelInset laid out for a 240-high screen onto this screen. y is flipped against
        /// 240 and scaled, width and height both use xScale and are truncated, and y is then
        /// measured against half the screen height. With yScale 2, xScale 2, y 20 and height 40 on
        /// a 480-high screen: (240-20-40)*2 = 360, height becomes 80, and the final y is 240-360-80
        /// = -200.
        /// </summary>
        private void AdjustGuiTexture (GUITexture guiTexture)
		{
				Rect guiRect = guiTexture.pixelInset;
				guiRect.y = (240 - guiRect.y - guiRect.height) * AdjustGui.yScale;
				guiRect.x *= AdjustGui.xScale;
				guiRect.width *= AdjustGui.xScale;
				guiRect.height *= AdjustGui.xScale;
				guiRect.width = (int)guiRect.width;
				guiRect.height = (int)guiRect.height;
				guiRect.y = Screen.height * 0.5f - guiRect.y - guiRect.height;
				guiTexture.pixelInset = guiRect;
		}

        /// <summary>
        /// Shows the second arm texture for 0.2 s after the last shot and the first one otherwise;
        /// this window is fixed and does not follow ShootingInterval.
        /// </summary>
        private void showArm()
        {
            if (Time.time - beginShootTime >= 0.2f)
            {
                armGuiTextures1.enabled = false;
                armGuiTextures0.enabled = true;
            }
            else
            {
                armGuiTextures0.enabled = false;
                armGuiTextures1.enabled = true;
            }
        }

		/// <summary>
		/// Time.time of the last doShoot, read by shoot for the rate limit and by showArm.
		/// </summary>
		private float beginShootTime;
		private float beginFootStepTime;
		private float beginDoJump;
		/// <summary>
		/// Forward offset of gunObject built up by MoveGuns, which turns back at 0.015 and 0;
		/// huiFuMoveGuns undoes it.
		/// </summary>
		private float moveArmDistance;

		/// <summary>
		/// Screen point at the centre of the first arm texture; unscoped shots are cast through it.
		/// </summary>
		Vector3 armVec3;
		/// <summary>
		/// Screen centre; scoped shots are cast through it.
		/// </summary>
		Vector3 armSightVec3;
		RaycastHit hit;

		private static GUITexture fireButton;
		private static GUITexture reloadButton;
		private static GUITexture sightButton;

    Vector3 rotateVec3;

		public GameObject fireEffect;
		private ParticleSystem fireEffectParticleSystem;

		public GameObject hitWallEffect;
		public GameObject bleedEffect;


        float ccHeight;
        public GameObject playerController;
		public GameObject gunObject;

		/// <summary>
		/// Gate checked first by shoot; cleared by initPlay, reloads, bomb throws and DoTmpNoSight,
		/// and set again by setShoot or by entering the scope.
		/// </summary>
		bool enableShoot;
		/// <summary>
		/// Set by initPlay so the first GAMEPLAY Update broadcasts draw once.
		/// </summary>
		bool bDraw;
		bool bPressed;
		float bPressedTime;
		/// <summary>
		/// True from the start of a reload until setShoot refills the clip; ReloadGun will not
		/// start another meanwhile.
		/// </summary>
		bool bReload;
		bool bSquat;
		public LayerMask layerMask;
		public static bool bSight;
		/// <summary>
		/// Marks a scope dropped by DoTmpNoSight, so setShoot can restore it and the scope button
		/// ignores presses meanwhile.
		/// </summary>
		bool bTmpSight;
		public static bool bHide;
		/// <summary>
		/// Once PlayerDie sets it, ApplyDamage ignores further hits.
		/// </summary>
		public static bool bGameOver;
		public GameObject bomb;

		private float normalMoveSpeed = 5f;
		private float squatMoveSpeed = 2.5f;
		private float moveSpeed = 5f;
		private float rotateValue = 10f;

		public void initPlay ()
		{
				// The clone overwrites the array entry, so the array then holds the scene
				// instance.
				if (!armGuiTextures0) {
						armGuiTextureObjs[0] = Instantiate(armGuiTextureObjs[0]) as GameObject;
						armGuiTextures0 = armGuiTextureObjs[0].GetComponent<GUITexture>();
						AdjustGuiTexture (armGuiTextures0);
				}
        
        if (!armGuiTextures1)
        {
            armGuiTextureObjs[1] = Instantiate(armGuiTextureObjs[1]) as GameObject;
            armGuiTextures1 = armGuiTextureObjs[1].GetComponent<GUITexture>();
            AdjustGuiTexture(armGuiTextures1);
        }

        // 抖动范围
        armVec3 = new Vector3 (armGuiTextures0.pixelInset.x + armGuiTextures0.pixelInset.width * 0.5f,
						armGuiTextures0.pixelInset.y + armGuiTextures0.pixelInset.height * 0.5f,
						0);
				armSightVec3.x = Screen.width * 0.5f;
				armSightVec3.y = Screen.height * 0.5f;
				armSightVec3.z = 0;

				cc = GetComponent<CharacterController> ();
        // Height gap between playerController and this object, kept so DoNoHide can restore it
        // after DoHide lowers playerController.
        ccHeight = playerController.transform.position.y - cc.transform.position.y;

        if (!fireButton) {
						fireButton = GameObject.Find ("FireButton").GetComponent<GUITexture> ();
				}
				
				if (!reloadButton) {
						reloadButton = GameObject.Find ("Reload").GetComponent<GUITexture> ();
				}
				
				if (!sightButton) {
						sightButton = GameObject.Find ("SwitchShoot").GetComponent<GUITexture> ();
				}

        if (!sightObject)
        {
            sightObject = GameObject.Find("Sight");
        }

        // Play starts unscoped, with the sight overlay hidden.
        sightObject.SetActiveRecursively(false);

        // Firing stays off until setShoot(true) is called.
        enableShoot = false;
				bDraw = true;
				bSight = false;

        base.BroadcastMessage("draw", SendMessageOptions.DontRequireReceiver);
        base.BroadcastMessage("BoltpullSound");
			 }

		/// <summary>
		/// Sets the fire gate, then finishes deferred work. A scope dropped by DoTmpNoSight is
		/// restored, and switchSightOrNo then sets enableShoot to true whatever b was. A pending
		/// reload refills the clip: with 30 per clip and 2 spare clips, bullets become 30 and the
		/// saved spare count becomes 1.
		/// </summary>
		public void setShoot (bool b)
		{
				enableShoot = b;
				if (bTmpSight) {
						bSight = true;
						switchSightOrNo ();
						bTmpSight = false;
				}
				if (bReload) {
						GameData.gunBullets [GameData.curSelectedGun] = GameData.gunsBulletsPerClip [GameData.curSelectedGun];
						GameData.saveGunBulletsClip (GameData.curSelectedGun, GameData.gunsBulletsClip [GameData.curSelectedGun] - 1);
						Messenger.Broadcast ("updatePlayData");
						bReload = false;
				}
		}

		public void PlayerDie ()
		{
				bGameOver = true;
				lifeValue = 0;
				Messenger.Broadcast ("FailLevel");
		}

    /// <summary>
    /// qz marks a reload asked for by the button. Returns true when the caller must not fire: a
    /// reload is under way or the dry-fire feedback has played.
    /// </summary>
    private bool ReloadGun(bool qz)
		{
				//在没有子弹情况下换子弹
				if (bReload) {
						// A reload is already running, so the shot is blocked without restarting
						// it.
						return true;
				}

				// Entered for a button reload or an empty clip; any other case lets the shot go
				// ahead.
				if (qz || GameData.gunBullets [GameData.curSelectedGun] == 0) {
						// 子弹数量等于总数量，不允许换子弹
						if (qz && GameData.gunBullets [GameData.curSelectedGun] == GameData.gunsBulletsPerClip [GameData.curSelectedGun]) {
								// A full clip makes a button reload do nothing.
								return false;
						}
						//补充弹匣数量
						if (GameData.gunsBulletsClip [GameData.curSelectedGun] > 0) {
								// Passing true drops the scope even on gun 5, which DoTmpNoSight
								// otherwise leaves scoped.
								DoTmpNoSight (true);
								bReload = true;
								//换子弹动作
								base.BroadcastMessage ("reload", SendMessageOptions.DontRequireReceiver);
								//换子弹声音
								base.BroadcastMessage ("ClipSound", SendMessageOptions.DontRequireReceiver);
								//在换子弹动画中停止射击
								enableShoot = false;
						} else {
								//没有子弹提示
								Messenger<int, string>.Broadcast ("showMsg", 3, string.Empty);
								//播放没有子弹的射击声
								Messenger.Broadcast ("dryFire");
								if (GameData.curSelectedGun == 6) {
										//空枪动作
										base.BroadcastMessage ("shootEmpty", SendMessageOptions.DontRequireReceiver);
								}
						}
						// The reload path and the dry-fire path both block this shot.
						return true;
				} else {
						return false;
				}
		}

  
		/// <summary>
		/// The order matters: the gate first, then ReloadGun, which may start a reload on an empty
		/// clip, then the rate limit. After a shot at 10.0 s, presses do nothing until Time.time
		/// reaches 10.2.
		/// </summary>
		void shoot ()
		{
				if (!enableShoot) {
						return;	
				}
				if (ReloadGun (false)) {
						return;
				}

                //射速控制
                float dt = Time.time - beginShootTime;
				if (dt >= Player.ShootingInterval) {
						doShoot ();
				}
		}

        private static GameObject sightObject;
        void doShoot ()
		{
				// Decremented before the branch, so a bomb throw also takes one from the current
				// count.
				GameData.gunBullets [GameData.curSelectedGun]--;

				beginShootTime = Time.time;
                // Gun 7 skips the raycast and throws a bomb after a delay.
                if (GameData.curSelectedGun != 7)
                    {
						// While scoped the muzzle effect stays where it was; otherwise it moves to
						// shootPos, which is looked up by name if it is not assigned.
						if (!bSight) {
								if (!shootPos) {
										GameObject shootObj = GameObject.Find ("shootPos");
										shootPos = shootObj.transform;
								}
								fireEffect.transform.position = shootPos.position;
								fireEffect.transform.rotation = shootPos.rotation;
						}
						fireEffectParticleSystem.Play ();
            
            Ray ray;
            if (bSight)
                ray = Camera.mainCamera.ScreenPointToRay(armSightVec3);
            else
            {
                ray = Camera.mainCamera.ScreenPointToRay(armVec3);
            }

                // layerMask limits what the ray can hit. The tag of the first hit picks the effect
                // and whether ApplyDamage is sent: true for a head hit, false for a body hit.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    if (hit.collider.gameObject.tag == "GangsterHead")
                    {
                        Instantiate(bleedEffect, hit.point, Camera.mainCamera.transform.rotation);
                        // SendMessageUpwards reaches the hit object and its parents.
                        hit.collider.gameObject.SendMessageUpwards("ApplyDamage", true);
                    }
                    else if (hit.collider.gameObject.tag == "GangsterBody")
                    {
                        Instantiate(bleedEffect, hit.point, Camera.mainCamera.transform.rotation);
                        hit.collider.gameObject.SendMessageUpwards("ApplyDamage", false);
                    }
                    else if (hit.collider.gameObject.tag == "Medical")
                    {
                        Instantiate(hitWallEffect, hit.point, Camera.mainCamera.transform.rotation);
                        // Sent with no argument, matching Medical.ApplyDamage.
                        hit.collider.gameObject.SendMessage("ApplyDamage");
                    }
                    else
                    {
                        Instantiate(hitWallEffect, hit.point, Camera.mainCamera.transform.rotation);
                    }
                }
				// DoTmpNoSight here drops the scope after each shot, except on gun 5.
				ShootSoundAndAnim ();

				//发射声音
				base.BroadcastMessage ("ShootSound", SendMessageOptions.DontRequireReceiver);
		}
        else
        {
            // The bomb leaves 1.4 s later, and firing stays off until setShoot turns it back on.
            Invoke ("ThrowBomb", 1.4f);
            enableShoot = false;
            base.BroadcastMessage ("shoot1", SendMessageOptions.DontRequireReceiver);
        }
    }



        void ShootSoundAndAnim ()
		{
		DoTmpNoSight ();
				//发射动作
				base.BroadcastMessage ("shoot1", SendMessageOptions.DontRequireReceiver);
		}

		//当前生命值
        public static int lifeValue = 100;
		
		/// <summary>
		/// Scales damage by GameData.defensePowerxs and truncates the new total: 100 minus 15.6
		/// gives 84. At zero or below, PlayerDie sets health to 0 and fails the level, but the
		/// bleed effect and the data refresh still follow.
		/// </summary>
		public void ApplyDamage (float lv)
		{
				if (bGameOver) {
						return;	
				}

				float val = lv * GameData.defensePowerxs;
				lifeValue = (int)(lifeValue - val);
        if (lifeValue <= 0) {
						PlayerDie ();
				}
				Vector3 pos = transform.position;
				// The bleed effect takes this object's depth but the x and y of shootPos.
				pos.y = shootPos.position.y;
				pos.x = shootPos.position.x;
				Instantiate (bleedEffect, pos, Camera.mainCamera.transform.rotation);

        Messenger.Broadcast ("updatePlayData");
		}

		/// <summary>
		/// Bob speed in units per second; MoveGuns flips its sign to reverse direction.
		/// </summary>
		private float stepD = 0.04f;

		private void MoveGuns ()
		{
				float d = Time.deltaTime * stepD;

				// Caps one frame's step at 0.015; at stepD 0.04 this only applies once deltaTime
				// exceeds 0.4 s.
				if (Mathf.Abs (d) > 0.016f) {
						if (d < 0) {
								d = -0.015f;	
						} else {
								d = 0.015f;	
						}
				}
        
				moveArmDistance += d;
				gunObject.transform.Translate (Vector3.forward * d);
				if (moveArmDistance >= 0.015f) {
            stepD = -Mathf.Abs (stepD);
				} else if (moveArmDistance <= 0) {
						stepD = Mathf.Abs (stepD);
				}
		}

		/// <summary>
		/// Takes back the whole MoveGuns offset in one move and resets the counter.
		/// </summary>
		void huiFuMoveGuns ()
		{
				if (moveArmDistance == 0) {
						return;	
				}
				gunObject.transform.Translate (Vector3.forward * -moveArmDistance);
				moveArmDistance = 0;
		}

		void Update ()
		{
            if (GameData.gameState != GameState.GAMEPLAY)
            {
                return;
            }

            // Stands in for gravity, moving down 5.1 units per second while not grounded.
            if (!cc.isGrounded)
            {
                cc.Move(Vector3.down * 5.1f * Time.deltaTime);
            }


            if (!bSight)
            {
                showArm();
            }
            if (bDraw)
            {
                base.BroadcastMessage("draw", SendMessageOptions.DontRequireReceiver);
                bDraw = false;
            }

		// 如果是电脑测试状态运行时的状态
        if (Application.platform != RuntimePlatform.Android)
        {
            // WASD moves the player only off Android; the else-if chain allows one direction per
            // frame, with w checked first.
            if (Input.GetKey("w"))
            {
                Vector3 forward = playerController.transform.TransformDirection(Vector3.forward);
                cc.Move(forward * Time.deltaTime * moveSpeed);
            }
            else if (Input.GetKey("s"))
            {
                Vector3 back = playerController.transform.TransformDirection(Vector3.back);
                cc.Move(back * Time.deltaTime * moveSpeed);
            }
            else if (Input.GetKey("a"))
            {
                Vector3 left = playerController.transform.TransformDirection(Vector3.left);
                cc.Move(left * Time.deltaTime * moveSpeed);
            }
            else if (Input.GetKey("d"))
            {
                Vector3 right = playerController.transform.TransformDirection(Vector3.right);
                cc.Move(right * Time.deltaTime * moveSpeed);
            }
        }

            // Buttons are checked in the order fire, reload, scope, and only the first one hit
            // acts this frame.
            if (GameData.hitGuiTexture (fireButton)) {
        				shoot ();
              Messenger.Broadcast ("updatePlayData");
        } else if (GameData.hitGuiTexture (reloadButton)) {
        				// The return value is ignored, so a full clip makes this press do nothing.
        				ReloadGun (true);
                Messenger.Broadcast ("buttonClick");
                Messenger.Broadcast ("updatePlayData");
        } else if (GameData.hitGuiTexture (sightButton)) {
        				Messenger.Broadcast ("SwitchShotSound");
        				// Toggles only for guns isJuji accepts, and not while DoTmpNoSight is
        				// holding the scope back.
        				if (isJuji () && !bTmpSight) {
        						//拿出拿近	
        						bSight = !bSight;
        						//交换枪放大视图
        						switchSightOrNo ();
        				}
        		}
		}


		/// <summary>
		/// For guns isJuji accepts, leaves the scope, sets bTmpSight so setShoot can restore it,
		/// and disables firing. Gun 5 keeps its scope unless reload is true.
		/// </summary>
		void DoTmpNoSight (bool reload = false)
		{
				if (GameData.curSelectedGun == 5 && !reload) {
						//不取消放大视图
						return;	
				}
				//切换为不放大视图
				if (isJuji ()) {
						if (bSight) {
								bSight = false;
								//scope	
								switchSightOrNo ();
								bTmpSight = true;
						}
						enableShoot = false;
				}
		}

        /// <summary>
        /// True for every gun except 6 and 7.
        /// </summary>
        bool isJuji()
        {
            if (GameData.curSelectedGun != 6 && GameData.curSelectedGun != 7)
                return true;
            return false;
        }

        /// <summary>
        /// Found when entering the scope and kept to reactivate it when leaving.
        /// </summary>
        GameObject sniper;
		/// <summary>
		/// Scoped uses CameraSight's rotation and GameData.fov, shows the sight overlay, hides
		/// Sniper and both arm textures, and enables firing. Unscoped returns to CameraMain's
		/// rotation and a field of view of 60; the arm textures come back through showArm on the
		/// next Update.
		/// </summary>
		void switchSightOrNo ()
		{
				if (bSight) {
                GameObject sightObj = GameObject.Find ("CameraSight");
						Camera.mainCamera.transform.rotation = sightObj.transform.rotation;
						Camera.mainCamera.fov = GameData.fov;
            sightObject.SetActiveRecursively (true);

						sniper = GameObject.Find ("Sniper");
            				sniper.SetActiveRecursively (false);
						
						 armGuiTextures0.enabled = false;
						 armGuiTextures1.enabled = false;
						 enableShoot = true;
        } else {
						GameObject mainObj = GameObject.Find ("CameraMain");
						Camera.mainCamera.transform.rotation = mainObj.transform.rotation;
						Camera.mainCamera.fov = 60;
            sightObject.SetActiveRecursively (false);
        
						sniper.SetActiveRecursively (true);
        }
      
    }
    
		public void DoHide ()
		{
				// The tag is built from curMap, so map 2 looks up PlayerHidePos2.
				Vector3 pos = GameObject.FindGameObjectWithTag ("PlayerHidePos" + GameData.curMap).transform.position;
				transform.position = pos;

				Vector3 pc = playerController.transform.position;
				pc.y -= 0.7f;
				playerController.transform.position = pc;

				// Together with the 0.7 drop above, crouches and slows the player; DoNoHide undoes
				// both.
				moveSpeed = squatMoveSpeed;
        bSquat = true;
		}


		public void DoNoHide ()
		{
				Vector3 pos = GameObject.FindGameObjectWithTag ("PlayerPos" + GameData.curMap).transform.position;
				transform.position = pos;
				
				Vector3 pc = playerController.transform.position;
				// Rebuilt from ccHeight rather than by adding 0.7 back, so repeated DoHide calls
				// do not leave it lower.
				pc.y = cc.transform.position.y + ccHeight;
				playerController.transform.position = pc;
				moveSpeed = normalMoveSpeed;
        bSquat = false;
    }

		void ThrowBomb ()
		{
				// Spawns the bomb at shootPos and pushes it with force 2500 along
				// GameSniper.playerController's forward; the bomb needs a Rigidbody.
				GameObject bombObj = Instantiate (bomb, shootPos.transform.position, Quaternion.identity) as GameObject;
				bombObj.rigidbody.AddForce (GameSniper.playerController.forward * 2500f);
		}
}
