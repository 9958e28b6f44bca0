/*
 * An enemy waits a random delay, then starts its attack animation facing Target, and ThrowFruit
 * launches a copy of objectToThrow at a point above Target. Anything tagged Paper entering its
 * trigger turns it toward Player and costs health, shrinking the health bar. At zero health it
 * goes limp as a ragdoll once and counts the kill on the ScriptManager of gameManager, which
 * completes the level once the count reaches its total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodFightingAI : MonoBehaviour {

    public Transform Target;
    public Transform spawnPoint;
    public Transform Player;
    public GameObject healthBar;
    public GameObject gameManager;
    public GameObject objectToThrow;
    private Animator anim;
    private bool die;
    public float health = 100;
    public float throwingForce = 20;
    private float damageAmount = 25;

    private void Start() {
        anim = GetComponent<Animator>();
        SwitchRagdoll(transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>(), false);
        StartCoroutine(WaitForAttackStart());
    }

    private IEnumerator WaitForAttackStart() {
        // The integer overload excludes the upper bound, so the delay is 1, 2 or 3 seconds.
        int rand = Random.Range(1, 4);
        yield return new WaitForSeconds(rand);
        StartAttack();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Paper")) {
            print("yahan");
            // The projectile stops being a trigger, so from now on it collides physically.
            other.GetComponent<BoxCollider>().isTrigger = false;
            Target = Player;
            transform.LookAt(Target);
            ApplyDamage();
        }
        else if (other.CompareTag("EnemyFruit")) {
            other.GetComponent<BoxCollider>().isTrigger = false;
        }
    }

    private void StartAttack() {
        anim.SetBool("attack", true);
        transform.LookAt(Target);
    }

    public void ThrowFruit() {
        transform.LookAt(Target);
        // The target point is 4 units above Target, and the vector is not normalized, so a more
        // distant target gets a stronger impulse.
        Vector3 direction = Target.position + new Vector3(0, 4, 0) - spawnPoint.position;
        GameObject spawnedFruit = Instantiate(objectToThrow, spawnPoint.position, Quaternion.identity);
        spawnedFruit.GetComponent<Rigidbody>().isKinematic = false;
        spawnedFruit.GetComponent<Rigidbody>().AddForce(direction * throwingForce, ForceMode.Impulse);
        Destroy(spawnedFruit, 4);
    }

    public void ApplyDamage() {
        // From 100, each hit removes 25, so the fourth hit reaches 0.
        health -= damageAmount;
        if (health <= 0) {
            health = 0;
            Die();
        }
        else {
            anim.SetTrigger("attacked");
        }
        // The bar's height is the health fraction of 100, for example 75 gives 0.75.
        healthBar.transform.localScale = new Vector3(1, health / 100, 1);
    }

    private void Die() {
        // The flag keeps the ragdoll switch and the kill count to a single run, even if more hits
        // arrive.
        if (!die) {
            SetDieScene();
            SwitchRagdoll(transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>(), true);
            CheckLastKilled();
            die = true;
            healthBar.transform.parent.gameObject.SetActive(false);
        }
    }

    private void SetDieScene() {
        anim.enabled = false;
        GetComponent<Collider>().enabled = false;
    }

    private void CheckLastKilled() {
        ScriptManager scriptManager = gameManager.GetComponent<ScriptManager>();
        scriptManager.killCount++;
        if (scriptManager.killCount >= scriptManager.totalKillCount) {
            scriptManager.LevelComplete();
        }
        else {
            // For example, a total of 5 with 3 kills shows "2 more to go".
            string desc = (scriptManager.totalKillCount - scriptManager.killCount) + " more to go";
            GetComponent<ShowDescription>().Show(desc);
        }
    }

    /// <summary>
    /// A true value makes child bodies dynamic and child colliders solid, and false makes them
    /// kinematic triggers. The root's own Rigidbody and colliders are left alone.
    /// </summary>
    private void SwitchRagdoll(Rigidbody[] rbs, Collider[] cols, bool onOff) {
        foreach (Rigidbody rb in rbs) {
            if (rb != this.GetComponent<Rigidbody>()) {
                rb.isKinematic = !onOff;
            }
        }
        foreach (Collider col in cols) {
            if (col.gameObject != this.gameObject) {
                col.isTrigger = !onOff;
            }
        }
    }

}
