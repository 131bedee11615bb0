/*
 * Moves one zombie while its health is positive. It faces and walks toward the player, or walks
 * left while inside the trigger named Zone_1. FixedUpdate jumps when a ray near the feet meets
 * ground-tagged colliders, and pushes it away from nearby zombies. Other scripts lower Helth
 * directly. Reaching zero health calls die once, guarded by Deth.
 */
using UnityEngine;

public class ZombiMove : MonoBehaviour
{
    public GameObject player;
    public GameObject Helth_Bar;
    public int flip180;
    public int gohere;
    public Rigidbody2D RD;
    public Collider2D ZombiCollider;
    public float RayCastDistanse;
    public float speed;
    public float RayCastdowner;
    public float JumpPower;
    public float Helth;
    public float radis;
    public float moveOutFourse;
    public bool Deth;
    public LayerMask WallLayer;
    public LayerMask ZombiLayer;
    public AudioClip clip;
    public AudioSource Source;









    // Start is called before the first frame update
    void Start()
    {
        RD = GetComponent<Rigidbody2D>();
        ZombiCollider = GetComponent<Collider2D>();
        player = GameObject.Find("Police_Simi_Man");
        Helth = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (Helth > 0)
        {
            if (transform.position.x > player.transform.position.x)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                // flip180 is read by ZombiHed to orient the head.
                flip180 = 180;
            }
            else
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
                flip180 = 0;
            }
            // When both x positions are equal, neither branch runs and the horizontal velocity is
            // left as it was.
            if (gohere == 0)
            {
                if (transform.position.x < player.transform.position.x)
                {
                    RD.velocity = new Vector2(speed, RD.velocity.y);
                }
                else if (transform.position.x > player.transform.position.x)
                {
                    RD.velocity = new Vector2(-speed, RD.velocity.y);
                }

            }
            // Inside Zone_1 the zombie walks left whatever the player's position.
            if(gohere == 1)
            {
                RD.velocity = new Vector2(-speed, RD.velocity.y);
            }
        }

        if (Helth <= 0 && !Deth)
        {
            die();
        }
        // Clamping comes after the death check, so die still sees the non-positive value.
        if (Helth < 0)
        {
            Helth = 0;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine((Vector2)transform.position + Vector2.down * RayCastdowner, (Vector2)transform.position + Vector2.left * RayCastDistanse + Vector2.down * RayCastdowner);//Liv
        Gizmos.DrawLine((Vector2)transform.position + Vector2.down * RayCastdowner, (Vector2)transform.position + Vector2.right * RayCastDistanse + Vector2.down * RayCastdowner);//Høyr
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radis);
    }



    private void FixedUpdate()
    {
        if (Helth > 0)
        {

            // Both rays start RayCastdowner below the centre and reach RayCastDistanse sideways
            // against WallLayer only.
            RaycastHit2D hit = Physics2D.Raycast((Vector2)transform.position + Vector2.down * RayCastdowner, Vector2.right, RayCastDistanse, WallLayer);
            RaycastHit2D hit_2 = Physics2D.Raycast((Vector2)transform.position + Vector2.down * RayCastdowner, Vector2.left, RayCastDistanse, WallLayer);
            if (hit.collider != null && hit.collider.CompareTag("ground"))
            {
                Jump();
                // Besides the jump, a small push is added toward the side where ground was found.
                RD.AddForce(Vector2.right * 5);
            }
            if (hit_2.collider != null && hit_2.collider.CompareTag("ground"))
            {
                Jump();
                RD.AddForce(Vector2.left * 5);
            }
            
            // Disabled colliders of dead zombies are not returned here, so corpses do not push.
            Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(transform.position, radis, ZombiLayer);
            foreach (Collider2D enemy in hitEnemies)
            {
                if (enemy.gameObject == gameObject)
                    continue;
                Vector2 oudrection = (transform.position - enemy.transform.position).normalized;
                float distanse = Vector2.Distance(transform.position, enemy.transform.position);
                // The push fades linearly with distance: with radis 2, a neighbour 0.5 away gives
                // 0.75 of moveOutFourse, and one at the edge gives nothing.
                float forcet = 1 - (distanse / radis);
                Vector2 moveOur = oudrection * moveOutFourse * forcet;
                RD.AddForce(moveOur);


            }
        }
    }
    void Jump ()
    {
        // A rising zombie does not jump again, so a wall seen for several steps gives one jump.
        if (RD.velocity.y <= 0)
            RD.AddForce(Vector2.up * JumpPower, ForceMode2D.Impulse);

    }
    /// <summary>
    /// Rotation is freed so the body can topple. The collider is disabled so no further triggers
    /// reach it. The object keeps its zombi tag for 5 s, so ZombiSpawner still counts it until it
    /// is destroyed.
    /// </summary>
    void die()
    {
        Deth = true;
        RD.freezeRotation = false;
        Destroy(gameObject, 5);
        Helth_Bar.SetActive(false);
        ZombiCollider.isTrigger = false;
        ZombiCollider.enabled = false;
        Source.PlayOneShot(clip);



    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Each stay callback overwrites gohere, so any other overlapping trigger can set it back
        // to 0.
        if (collision.name == "Zone_1")
        {
            gohere = 1;
        }
        else
        {
            gohere = 0;
        }



    }
}
