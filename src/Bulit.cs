using UnityEngine;

public class Bulit : MonoBehaviour
{
    public Vector3 Dir;
    public float Speed;
    public Vector2 dirction;

    int lifeTime = 2;


    
    // Start is called before the first frame update
    void Start()
    {
        
        // Two seconds after spawning, the bullet destroys itself even if it never hit anything.
        Destroy(gameObject, lifeTime);
        // The direction is normalized, so the bullet's speed equals Speed no matter how far fbs
        // sits from the spawn point.
        GetComponent<Rigidbody2D>().velocity = Dir.normalized * Speed;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg);
        // Unparenting keeps the bullet from following later moves of whatever object spawned it.
        this.gameObject.transform.SetParent(null);

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any trigger ends the bullet, including ones that deal no damage.
        Destroy(gameObject);

    }


}
