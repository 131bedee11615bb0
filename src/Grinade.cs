/*
 * Throws a timed explosive: three seconds after spawning it plays its particle effect, plays a
 * one-shot sound on a detached copy of AudioSoursee, sets boom and schedules its own removal half
 * a second later. Update reads boom, so on the first frame it is set every masked collider within
 * the radius is damaged once, then the flag is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grinade : MonoBehaviour
{
    public  bool boom;
    public float GrinadeDamgeRides;
    public LayerMask zombi;
    public AudioClip Grinade_Clip;
    public GameObject AudioSoursee;
    public GameObject ParticlSystem;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WateBoom());

    }

    // Update is called once per frame
    void Update()
    {
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(transform.position, GrinadeDamgeRides,zombi);
        if (boom)
        {
            foreach (Collider2D enemy in hitEnemies)
            {
                // Skips the grenade's own collider if it lies on a masked layer.
                if (enemy.gameObject == gameObject)
                    continue;
                if (enemy.CompareTag("zombi"))
                {
                    ZombiMove zombi = enemy.GetComponent<ZombiMove>();
                    zombi.Helth = zombi.Helth - 50;
                    Debug.Log("go a way");
                    // Bar width is 2.5 at full health, so 100 minus 50 gives 1.25.
                    zombi.Helth_Bar.transform.localScale = new Vector3 ((2.5f*zombi.Helth/100), 0.3f, 1); 

                }

                if (enemy.CompareTag("Player"))
                {
                    enemy.GetComponent<PlayerMove>().Player_Helth -= 20;
                }
            }

            // Clearing the flag keeps the blast to one frame of damage, even though the grenade
            // lives another 0.5 s.
            boom = false;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, GrinadeDamgeRides);
    }


    IEnumerator WateBoom()
    {
        yield return new WaitForSeconds(3);
        ParticlSystem.GetComponent<ParticleSystem>().Play();
        GameObject sound;
        sound = Instantiate(AudioSoursee, gameObject.transform);
        // Detaching lets the sound outlive the grenade: it lasts 3 s, while the grenade is gone
        // after 0.5 s.
        sound.transform.SetParent(null);
        sound.GetComponent<AudioSource>().PlayOneShot(Grinade_Clip);
        Destroy(sound, 3);
        boom = true;
        Destroy(gameObject, 0.5f);

    }
}
