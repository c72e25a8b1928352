/*
 * Runs a fetch-quest NPC with a stage timer. When the player is inside its trigger and presses
 * Fire1, a mission starts, the timer starts and a random item spawns. Once PlayerBahaviour reports
 * the item delivered, the next Fire1 closes the mission and raises the count. Reaching maxMissao
 * stops the timer and sets termAFase, which MesclasScript watches, and the stopped timer's value
 * is written to PlayerPrefs for the winner screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class Npc001 : MonoBehaviour
{
    public Rigidbody2D npc;
    public Transform[] posicoesSpawn;
    public GameObject[] itens;
    public int iteninstanciado;
    public GameObject itenAtual;
    public Canvas faladoperso;
    public Text textododialogo;
    public Text textoTimer;
    public string nomedoiten;
    public GameObject okBotao;
    public bool inMisson;
    public bool missionConplete;
    public bool tocPlayer;
    public bool termAFase;
    public int contagemMissao;
    public int maxMissao;
    public float seg;
    public float min;
    public float contagem;
    public bool começacontar;
    // Start is called before the first frame update
    void Start()
    {
        termAFase = false;
        começacontar = false;
        min = 0;
        seg = 0;
    }
    private void Update() {
        if (começacontar)
        {
            Timer();
            textoTimer.text = min.ToString("#") + ":" + seg.ToString("#");
        }
        else
        {
            // Written every frame while the timer is stopped, so after the stage ends PlayerPrefs
            // holds the final time; before the first mission starts it holds 0 and 0.
            PlayerPrefs.SetFloat("Minutos", min);
            PlayerPrefs.SetFloat("Segundos", seg);
        }
        if (contagemMissao == maxMissao)
        {
            termAFase = true;
            começacontar = false;
        }
        // Takes the name from the first ItemBehaviour found in the scene; when none is found, the
        // previous name stays.
        if (FindObjectOfType<ItemBehaviour>())
        {
            nomedoiten = FindObjectOfType<ItemBehaviour>().nomeItem;
        }
        // Outside the trigger the dialogue is hidden and no input is read.
        if (!tocPlayer)
        {
            faladoperso.enabled = false;
            return;
        }
        // Input is handled before the text is set, so the dialogue shows the new state in the same
        // frame.
        if(Input.GetButtonDown("Fire1"))
        {
            ControleFalas();
        }
       
       
        faladoperso.enabled = true;
        if (inMisson)
        {
            if (!missionConplete)
            {
                // The text depends on how many items have been delivered: with contagemMissao at 2
                // it says 3 remain. Values outside 0 to 5 leave the text unchanged.
                switch (contagemMissao)
                {
                    case 5:
                        textododialogo.text = "Parabéns Voce conpletou os 5 itens";
                        break;
                    case 4:
                        textododialogo.text = "Falta 1 item agora procure:" + nomedoiten;
                        break;
                    case 3:
                            textododialogo.text = "Faltam 2 itens agora procure: " + nomedoiten;
                            break;
                    case 2:
                            textododialogo.text = "Faltam 3 itens agora procure: " + nomedoiten;
                            break;
                    case 1:
                            textododialogo.text = "Faltam 4 itens agora procure: " + nomedoiten;
                            break;
                    case 0:
                            textododialogo.text = "Me traga 5 itens no menor tempo começe com: " + nomedoiten;
                            break;
                    default:
                        break;
                }
               
            }
            else
            {
                textododialogo.text = "Obrigado você trouxe o item correto";
            }
        }
    }
    void Timer()
    {
        // Seconds grow by frame time up to 59 and then roll over into a minute: seg at 59.01
        // becomes min plus 1 and seg 0 on the next frame, and the fraction is dropped.
        if(seg < 59)
        {
            seg += 1 * Time.deltaTime;
        }
        else
        {
            min++;
            seg = 0;
        }
    }
    void ControleFalas()
    {
        
        // The first talk starts a mission. Later talks only act once the item is delivered;
        // otherwise nothing changes.
        if(!inMisson)
        {
            inMisson = true;
            começacontar = true;
            RandomizeItens();
        }
        else
        {
            if(inMisson && missionConplete)
            {
                inMisson = false;
                missionConplete = false;
                
                // Clearing the player's concluido stops it from setting missionConplete again on
                // the next frame.
                contagemMissao++;
                FindObjectOfType<PlayerBahaviour>().concluido = false;
            }
        }
       
    }
    void RandomizeItens()
    {
        int rnditem = Random.Range(0, itens.Length);
        itenAtual = itens[rnditem];
        // The chosen spawn point becomes the parent of the new item.
        Instantiate(itenAtual, posicoesSpawn[Random.Range(0, posicoesSpawn.Length)]);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            tocPlayer = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            tocPlayer = false;
        }
    }
}
