/*
 * Pickup item: colliding with a Player-tagged object sets that player's concluido flag, plays its
 * getiten clip and destroys this item.
 */
using UnityEngine;

public class ItemBehaviour : MonoBehaviour
{
    public int qualitem;
    public string nomeItem;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerBahaviour>().concluido = true;
            // The clip is swapped in before Play, so the player's soundPlayer plays the pickup
            // sound instead of whatever clip it held before.
            collision.gameObject.GetComponent<PlayerBahaviour>().soundPlayer.clip = collision.gameObject.GetComponent<PlayerBahaviour>().getiten;
            collision.gameObject.GetComponent<PlayerBahaviour>().soundPlayer.Play();
            Destroy(this.gameObject);
        }
    }
}
