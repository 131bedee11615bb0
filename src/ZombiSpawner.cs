/*
 * Runs waves by counting zombi-tagged objects each frame. When none remain, the wave number rises
 * and new_Wave is set. While the flag is set, SpawnDelay coroutines are started until the count
 * equals the wave number. ONOFFCoroten lets one coroutine wait at a time, so zombies appear one by
 * one at random spawn points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombiSpawner : MonoBehaviour
{
    public int Waves;
    public int CurrentZombis;
    public bool new_Wave;
    public  int Forcast;
    public bool ONOFFCoroten;

    //spawn
    public GameObject zombi;
    public GameObject[] spawnZombi;





    // Start is called before the first frame update
    void Start()
    {
        Waves = 0;   
        ONOFFCoroten = true;
    }

    // Update is called once per frame
    void Update()   
    {
       
        CurrentZombis = GameObject.FindGameObjectsWithTag("zombi").Length;
        if (CurrentZombis == 0 && new_Wave == false)
        {
            Waves++;
            new_Wave = true;
        }
        if (new_Wave)
        {
            // StartCoroutine runs SpawnDelay up to its first yield at once, clearing ONOFFCoroten,
            // so the loop starts at most one spawn per frame.
            for (int i = CurrentZombis; i < Waves; i++)
            {
                if (ONOFFCoroten == true)
                {
                    StartCoroutine(SpawnDelay());
                }
            }

            // In wave 3, spawning stops once three zombi-tagged objects exist.
            if (CurrentZombis == Waves)
            {
                new_Wave = false;

            }




        }

    }
    void spawn(int ZombiNumber)
    {

    }
    IEnumerator SpawnDelay()     
    {

        ONOFFCoroten = false;
        yield return new WaitForSeconds(0.01f);
        // The new zombie is parented to a random spawn point only to take its position, then
        // detached.
        var obj = Instantiate(zombi, spawnZombi[Random.Range(0, spawnZombi.Length)].transform);
        obj.transform.parent = null;
        Forcast++;
        ONOFFCoroten= true;
    }






}
