using UnityEngine;

public class ZombiBody : MonoBehaviour
{
    public ZombiMove Zombi;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bulit"))
        {
            // A body hit costs 34 health, so three body hits kill a 100-health zombie.
            Zombi.Helth = Zombi.Helth - 34;

        }

        Zombi.Helth_Bar.transform.localScale = new Vector3(2.5f * Zombi.Helth / 100, 0.3f, 1);


    }
}
