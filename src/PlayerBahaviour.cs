/*
 * Moves a 2D player from input, jumping only when grounded and off a ladder, and feeds the
 * animator. While concluido is set, it marks the NPC's mission complete every frame until Npc001
 * clears the flag.
 */
using UnityEngine;

public class PlayerBahaviour : MonoBehaviour
{
    public bool dead;
    public bool concluido;
    public Rigidbody2D playerRD;
    public float velocity;
    public float forceJp;
    public bool onGd;
    public bool onladder;
    public float direction;
    public Transform foot;
    public LayerMask gdLay;
    public bool rightlook = true;
    public Animator aniPlayer;
    public AudioSource soundPlayer;
    public AudioClip pulosnd;
    public AudioClip getiten;
    private void Start()
    {

    }
    private void Update()
    {
        // Ground means any gdLay collider within 0.3 units of the foot.
        onGd = Physics2D.OverlapCircle(foot.position, 0.3f, gdLay);
        direction = Input.GetAxisRaw("Horizontal");
        playerRD.velocity = new Vector2(direction * velocity, playerRD.velocity.y);
        // Turning 180 degrees about Y mirrors the player and its children whenever input opposes
        // the facing.
        if (direction < 0 && rightlook == true || direction > 0 && rightlook == false)
        {
            rightlook = !rightlook;
            transform.Rotate(0, 180, 0);
        }

        if (!onladder)
        {
            if (onGd && Input.GetButtonDown("Jump"))
            {
                // This sets horizontal speed to zero for this frame; the next Update restores it
                // from input.
                playerRD.velocity = Vector2.up * forceJp;
                soundPlayer.clip = pulosnd;
                soundPlayer.Play();
            }
        }
        if (concluido)
        {
            FindObjectOfType<Npc001>().missionConplete = true;
        }

        aniPlayer.SetFloat("Correndo", Mathf.Abs(direction));
        aniPlayer.SetBool("Pulando", !onGd);
        aniPlayer.SetFloat("VeloY", playerRD.velocity.y);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "ladder")
        {
            onladder = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any trigger, not only a ladder, clears onladder.
        onladder = false;
    }
}
