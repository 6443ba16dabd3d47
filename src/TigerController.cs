/*
 * Drives a player character from CnControls joystick axes: each frame it turns on Horizontal,
 * moves forward on Vertical through a CharacterController with gravity, and feeds both axes to the
 * Animator. Two flags change that movement: isPunching stops Update entirely until StopEffect
 * clears it, and isJumping adds a forward push until StopMoving clears it two seconds later. Three
 * fire methods each start or stop a self-restarting coroutine that spawns projectiles at the first
 * two spawn points. The other public methods play clips or set animator triggers, and LockControls
 * disables the UI buttons for three seconds before Wait restores them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class TigerController : MonoBehaviour {

    public GameObject headCombatDamage;
    public CharacterController controller;
    public Animator anim;
    public GameObject player_Bullet, leftPawEffect, rightPawEffect,player_Bullet1,bulletEffect,leftPawCollider,rightPawCollider;
    /// <summary>
    /// Only elements 0 and 1 are read; each projectile pair spawns at these two points.
    /// </summary>
    public Transform[] bullets_spawnPoints;
    public AudioSource myAudio;
    public AudioClip jumpAud;
    public AudioClip[] footAudio;
    /// <summary>
    /// While true, Update returns at once, so the character neither moves nor updates its walk
    /// parameters.
    /// </summary>
    bool isPunching;
    /// <summary>
    /// Set for two seconds by AttackForward; while set, Update adds a forward translation and skips
    /// the downward snap.
    /// </summary>
    bool isJumping;

    public AudioClip neckClip;

    public Button left, right, jumpSprite;

    /// <summary>
    /// Overwritten at the end of each moving frame, so the inspector value only affects the first
    /// one.
    /// </summary>
    public float speed = 100f;
    public float gravity = 10f;
    Vector3 moveDirection = Vector3.zero;

    public GameObject Missile;

    void Start() {
       
    }

    // Update is called once per frame
    void Update() {
        if (isPunching)
            return;

        if (isJumping)
        {
           
            // Adds 50 units per second along local forward on top of joystick movement, so a
            // two-second lunge covers about 100 units.
            transform.Translate(Vector3.forward * Time.deltaTime*50);
        }
        // Turns at up to 40 degrees per second with full Horizontal input.
        transform.Rotate(0, CnInputManager.GetAxis("Horizontal") * 40 * Time.deltaTime, 0);

        // Turning hard while pushing forward swaps speed for a factor of 3: Vertical 0.8 gives 2.4
        // units per second instead of 20 with speed 25.
        if (CnInputManager.GetAxis("Horizontal") > 0.4f && CnInputManager.GetAxis("Vertical") > 0.6f)
        {
            moveDirection = new Vector3(0, 0, CnInputManager.GetAxis("Vertical") * 3);
           
        }
        else if (CnInputManager.GetAxis("Horizontal") < -0.4f && CnInputManager.GetAxis("Vertical") > 0.6f)
        {
            moveDirection = new Vector3(0, 0, CnInputManager.GetAxis("Vertical") * 3);
         
        }
        else
        {
            moveDirection = new Vector3(0, 0, CnInputManager.GetAxis("Vertical") * speed);
            
        }
        // The vector is rebuilt every frame, so gravity does not accumulate; with gravity 10 at 60
        // fps the vertical part is about -0.17, then scaled by deltaTime again in Move.
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection.y -= gravity * Time.deltaTime;
        // The speed chosen below applies from the next frame: 25 while Vertical is positive, 7
        // when it is zero or negative.
        controller.Move(moveDirection * Time.deltaTime);
        //set speed based on input
        if (CnInputManager.GetAxis("Vertical") > 0)
            speed = 25f;
        else
            speed = 7f;


        anim.SetFloat("Walk", CnInputManager.GetAxis("Vertical"));
        anim.SetFloat("Turn", CnInputManager.GetAxis("Horizontal"));

        // Pulls the controller 5 units down in one step, not scaled by deltaTime, whenever it is
        // airborne outside a lunge.
        if (!controller.isGrounded && !isJumping)
        {
            controller.Move(new Vector3(0, -5, 0));
        }
    }
   
    public void FireBullet(bool val)
    {
        if (val)
        {
            
            // Starting by name is what lets StopCoroutine with the same string end the loop.
            StartCoroutine("Firing");
        }
        else
        {
            // Stops this loop alone, so a pending Wait still re-enables the buttons.
            StopCoroutine("Firing");
        }
    }
       /// <summary>
       /// Each pass fires from spawn points 0 and 1, so at least two are needed. It restarts itself
       /// every 0.3 s until it is stopped by name, and each call with true starts another loop.
       /// </summary>
       IEnumerator Firing()
        {
            GameObject effect1, effect2;
        Instantiate(player_Bullet, bullets_spawnPoints[0].position,
            bullets_spawnPoints[0].rotation);
        Instantiate(player_Bullet, bullets_spawnPoints[1].position,
          bullets_spawnPoints[1].rotation);

        effect1=  Instantiate(bulletEffect, bullets_spawnPoints[0].position,
            bullets_spawnPoints[0].rotation);
        // Only the muzzle effects get a timed Destroy here, one second after spawning.
        Destroy(effect1, 1f);
        effect2 = Instantiate(bulletEffect, bullets_spawnPoints[1].position,
          bullets_spawnPoints[1].rotation);
        Destroy(effect2, 1f);

        yield return new WaitForSeconds(0.3f);
            StartCoroutine("Firing");
        }

    public void FireBullet1(bool val)
    {
        if (val)  StartCoroutine("Firing1");
        else
            StopCoroutine("Firing1"); 
    }

    /// <summary>
    /// Same loop as Firing but with the player_Bullet1 prefab and no muzzle effects.
    /// </summary>
    IEnumerator Firing1()
    {
   Instantiate(player_Bullet1, bullets_spawnPoints[0].position,
      bullets_spawnPoints[0].rotation);
        Instantiate(player_Bullet1, bullets_spawnPoints[1].position,
          bullets_spawnPoints[1].rotation);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine("Firing1");
    }

    public void FireMissile(bool val)
    {
        if (val) StartCoroutine("FireMissile1");
        else
            StopCoroutine("FireMissile1");
    }
    /// <summary>
    /// Fires a missile pair every 0.5 seconds until stopped by name.
    /// </summary>
    IEnumerator FireMissile1()
    {
        Instantiate(Missile, bullets_spawnPoints[0].position,
           bullets_spawnPoints[0].rotation);
        Instantiate(Missile, bullets_spawnPoints[1].position,
          bullets_spawnPoints[1].rotation);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("FireMissile1");
    }

    /// <summary>
    /// In this class only RightPaw and LeftPaw schedule StopEffect, so isPunching stays set until
    /// one of them runs.
    /// </summary>
    public void RightPunch()
    {
        isPunching = true;
        anim.SetTrigger("Right");
    }

    public void RightPaw()
    {

        Debug.Log("Right Paw");
        headCombatDamage.SetActive(true);
        Invoke("StopEffect", .5f);
    }



    public void LeftPunch()
    {
        isPunching = true;
        anim.SetTrigger("Left");
    }
    public void LeftPaw()
    {
        Debug.Log("Left Paw");
        headCombatDamage.SetActive(true);
        Invoke("StopEffect", .5f);
    }

    public void StopEffect()
    {
        isPunching = false;
    }

    public void Attack()
    {
        anim.SetTrigger("Attack");
    }
    /// <summary>
    /// Resets pitch to 1 because the footstep handlers leave the shared source at 2, then starts a
    /// two-second lunge.
    /// </summary>
    public void AttackForward()
    {
       
        myAudio.pitch = 1f;
        myAudio.PlayOneShot(jumpAud);
        headCombatDamage.SetActive(true);
        isJumping = true;
        Invoke("StopMoving", 2f);
    }

    void StopMoving()
    {
        isJumping = false;
    }
    /// <summary>
    /// Footstep handlers share myAudio at pitch 2; footAudio needs four clips, used as 0 to 3 by
    /// FR, FL, BR and BL.
    /// </summary>
    public void FR()
    {
        myAudio.pitch = 2f;
        myAudio.PlayOneShot(footAudio[0]);
    }

    public void FL()
    {
        myAudio.pitch = 2f;
        myAudio.PlayOneShot(footAudio[1]);
    }

    public void BR()
    {
        myAudio.pitch = 2f;
        myAudio.PlayOneShot(footAudio[2]);
    }

    public void BL()
    {
        myAudio.pitch = 2f;
        myAudio.PlayOneShot(footAudio[3]);
    }

    /// <summary>
    /// Plays at whatever pitch the last clip left on myAudio.
    /// </summary>
    public  void Neck()
    {
        myAudio.PlayOneShot(neckClip);
    }

    /// <summary>
    /// num picks the button to tint red: 0 left, 1 right, 2 jump. Right and jump are disabled in
    /// every case, and left is touched only when the UnlockAnim3 pref equals 1. Any other num
    /// changes nothing but still starts Wait.
    /// </summary>
    public void LockControls(int num)
    {
        switch(num)
        {
            case 0:
                {
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = false;
                        left.GetComponent<Image>().color = Color.red;
                    }
                    right.interactable = false;
                    jumpSprite.interactable = false;

                    break;
                }
            case 1:
                {
                    right.interactable = false;
                    right.GetComponent<Image>().color = Color.red;
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = false;
                    }
                    jumpSprite.interactable = false;

                    break;
                }
            case 2:
                {
                    jumpSprite.interactable = false;
                    jumpSprite.GetComponent<Image>().color = Color.red;
                    right.interactable = false;
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = false;
                    }

                    break;
                }
        }
        StartCoroutine(Wait(num));
    }
    /// <summary>
    /// Mirrors LockControls after three seconds, re-enabling the same buttons and turning the
    /// tinted one white. The pref is read again here, so a change during the wait alters whether
    /// left is restored.
    /// </summary>
    IEnumerator Wait(int index)
    {
        yield return new WaitForSeconds(3f);
        switch (index)
        {
            case 0:
                {
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = true;
                        left.GetComponent<Image>().color = Color.white;
                    }
                    right.interactable = true;
                    jumpSprite.interactable = true;

                    break;
                }
            case 1:
                {
                    right.interactable = true;
                    right.GetComponent<Image>().color = Color.white;
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = true;
                    }
                    jumpSprite.interactable = true;

                    break;
                }
            case 2:
                {
                    jumpSprite.interactable = true;
                    jumpSprite.GetComponent<Image>().color = Color.white;
                    right.interactable = true;
                    if (PlayerPrefs.GetInt("UnlockAnim3") == 1)
                    {
                        left.interactable = true;
                    }

                    break;
                }
        }
    }
}
