/*
 * Drives the player each frame. Horizontal input sets velocity, Space adds a jump impulse, the
 * camera follows a blend of player and cursor positions, the left button fires a bullet and the
 * right button throws a grenade toward the cursor. Sprite facing and gun angle follow the mouse.
 * Zombie contact and regeneration each run through a coroutine guarded by its own flag, so neither
 * overlaps itself, and the health bar width is recomputed from Player_Helth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour
{

    public Rigidbody2D Rigidbody;
    public float Speed;
    public int Jump;
    public int FOV;
    public int Flip180;
    public int Player_Helth;
    public float DISX;
    public float DISY;
    public float Grinade_ThrowForce;
    private float BarLength;
    bool WatingHelping;
    bool Wating;
    public Vector3 CameraPos;
    public Transform Cameraa;
    public ZombiMove Zombi;
    public GameObject bulit;
    public GameObject Grinade;
    public GameObject gunROT;
    public GameObject pointer;
    public GameObject fbs;
    public GameObject Player_HelthBar;
    public Transform bulitSpawn;


    

    // Start is called before the first frame update
    void Start()
    {
        Input.GetAxis("Horizontal");
        Rigidbody.GetComponent<Rigidbody2D>();
        Player_Helth = 100;
        Wating = true;
        WatingHelping = true;
        // The bar's starting x scale is kept as its full-health width.
        BarLength = Player_HelthBar.transform.localScale.x;

    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody.velocity = new Vector2(Input.GetAxis("Horizontal") * Speed, Rigidbody.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Rigidbody.AddForce(new Vector2(0, Jump), ForceMode2D.Impulse);
        }

        // The camera takes the position computed on the previous frame, and the lines below
        // prepare the next one.
        Cameraa.position = CameraPos;
        // With the player at x 4, the cursor at x 8 and DISX 2, the camera x is 6, the midpoint.
        CameraPos.x = (transform.position.x + Camera.main.ScreenToWorldPoint(Input.mousePosition).x)/DISX;
        CameraPos.y = (transform.position.y + Camera.main.ScreenToWorldPoint(Input.mousePosition).y)/DISY +1 ;
        CameraPos.z = -10;


        if (Input.GetMouseButtonDown(0))
        {
            GameObject newBulit;
            newBulit = Instantiate(bulit, bulitSpawn.transform.position, gunROT.transform.rotation);
            newBulit.transform.localScale = new Vector3(1, 1, 1);
            // Bulit normalizes this spawn-to-fbs vector in its own Start, so only its direction
            // matters.
            newBulit.GetComponent<Bulit>().Dir = fbs.transform.position - bulitSpawn.transform.position;
        }
        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > transform.position.x)
        {
            transform.localScale = new Vector3(-0.4f, 0.4f, 1f);
            Flip180 = 0;
        }
        else
        {
            transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            // Flip180 is added to the gun angle below, so the gun points at the cursor whichever
            // way the sprite is mirrored.
            Flip180 = 180;
        }
        Vector3 Dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - gunROT.transform.position;
        Dir.z = 0;
        float angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg;
        gunROT.transform.rotation = Quaternion.Euler(0, 0, angle + Flip180);


        if (Input.GetMouseButtonDown(1))
        {

            GameObject newGrinade;
            newGrinade = Instantiate(Grinade, gameObject.transform);
            newGrinade.transform.parent = null;
            // The force grows with the distance to the cursor, and z is dropped when the vector
            // becomes a Vector2.
            newGrinade.GetComponent<Rigidbody2D>().AddForce((Camera.main.ScreenToWorldPoint(Input.mousePosition) - gameObject.transform.position) * Grinade_ThrowForce, ForceMode2D.Impulse);
        }


        pointer.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // WatingHelping stays false while a HelthUp coroutine waits, so regeneration adds 1 point
        // per 0.5 s.
        if (Player_Helth <100 && WatingHelping)
        {
            StartCoroutine(HelthUp());
        }
        if (Player_Helth < 0)
        {
            // Only negatives are clamped: at 5 health a contact gives -5, which is set to 0 here.
            Player_Helth = 0;
        }
        // With BarLength 2, 75 health gives a width of 1.5.
        Player_HelthBar.transform.localScale = new Vector3(BarLength* Player_Helth/100, 0.75f, 1);

    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        // Contact with a zombie costs 10 health, at most once every 0.5 seconds.
        if (collision.CompareTag("zombi") && Wating)
        {
            StartCoroutine(Delay());
        }


    }
    /// <summary>
    /// Wating stays false for 0.5 s, so OnTriggerStay2D cannot start another Delay.
    /// </summary>
    IEnumerator Delay()
    {
        Player_Helth -= 10;
        Player_HelthBar.transform.localScale = new Vector3(BarLength * Player_Helth / 100, 0.75f, 1);
        Wating = false;
        yield return new WaitForSeconds(0.5f);
        Wating = true;
    }
    IEnumerator HelthUp()
    {
        WatingHelping = false;
        yield return new WaitForSeconds(0.5f);
        Player_Helth += 1;
        WatingHelping = true;
  
    }

}
