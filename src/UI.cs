/*
 * Shows the spawner's wave number each frame. Once player health reaches zero, it shows the death
 * panel and quits after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public ZombiSpawner ZombiSpawner;
    public GameObject WaveNamber;
    public GameObject youdied;
    public PlayerMove PlayerCode;


    // Start is called before the first frame update
    void Start()
    {
        youdied.SetActive(false);


    }

    // Update is called once per frame
    void Update()
    {
        WaveNamber.GetComponent<Text>().text = " WaVe " + ZombiSpawner.Waves;
        if (PlayerCode.Player_Helth <= 0) 
        {
            youdied.SetActive(true);
            // A new coroutine starts on every frame with zero health, and the first to finish ends
            // the application.
            StartCoroutine(QuitDelay());
        }
           
        
    }
    IEnumerator QuitDelay()
    {
        yield return new WaitForSeconds(5);
        Application.Quit();
    }
}
