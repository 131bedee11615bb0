/*
 * Aims a zombie head at a point look units above the player while the body's health is positive. A
 * bullet hit here removes 67 health and rescales the shared bar. On the first lethal hit the head
 * gets its own Rigidbody2D, shows blood, detaches, is launched upward and is destroyed after 8
 * seconds.
 */
using UnityEngine;

public class ZombiHed : MonoBehaviour
{
    public Rigidbody2D RB;
    public ZombiMove Zombi;
    public GameObject player;
    public GameObject BloodSpray;
    public float HedThrowMaxForce;
    public float look;

    // Start is called before the first frame update
    void Start()
    {
        BloodSpray.SetActive(false);
        player = GameObject.Find("Police_Simi_Man");
    }

    // Update is called once per frame
    void Update()
    {
        if (Zombi != null && Zombi.Helth > 0)
        {


            Vector3 Dir = player.transform.position + Vector3.up * look - transform.position;
            Dir.z = 0;

            float angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg;
            // Adding flip180 from ZombiMove matches the head to the body's mirroring.
            transform.rotation = Quaternion.Euler(0, 0, angle + Zombi.flip180);
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bulit") && Zombi != null)
        {
            Zombi.Helth = Zombi.Helth - 67;
            Zombi.Helth_Bar.transform.localScale = new Vector3(2.5f * Zombi.Helth / 100, 0.3f, 1);
            // RB starts unset, so detaching happens once. For example, two head hits take 100 to
            // 33 and then to -34.
            if (RB == null && Zombi.Helth <= 0) 
            {
                RB = gameObject.AddComponent<Rigidbody2D>();
                BloodSpray.SetActive(true);
                gameObject.transform.parent = null;
                Destroy(gameObject, 8);
                RB.AddForce(new Vector2(0, HedThrowMaxForce), ForceMode2D.Impulse);


            }
        }




    }
}
