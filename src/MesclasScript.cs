/*
 * Drives scene flow. Each scene's instance enables one flag, and Update waits for a condition or
 * for Cancel before it loads the next scene; the public methods load scenes directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MesclasScript : MonoBehaviour
{
    public bool mainMen;

    public bool credit;

    public bool winner;

    public bool gamePlay;

    public float contador;

    public Text relogio;
    /// <summary>
    /// Zeroed in Start, so each loaded scene begins its own count.
    /// </summary>
    private void Start() {
        contador = 0;
    }


    private void Update()
    {
        if(gamePlay)
        {
            // contador only grows after Npc001 sets termAFase, so the scene changes once more than
            // 5 seconds have passed since the stage ended, about 300 frames at 60 fps.
            if (FindObjectOfType<Npc001>().termAFase && contador > 5f)
            {
                SceneManager.LoadScene("Winner");
            }
            else
                if (FindObjectOfType<Npc001>().termAFase)
                {
                contador += 1 * Time.deltaTime;
                }
        }
        
        if(mainMen)
        {
            if(Input.GetButtonDown("Cancel"))
            {
                Debug.Log("Deu Quit");
                Application.Quit();
            }
        }
        if (credit)
        {
            if (Input.GetButtonDown("Cancel"))
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
        if(winner)
        {
            // Shows the stored time for 20 seconds and then moves to the credits; the Cancel check
            // below skips the wait.
            if (contador <= 20f)
            {
                contador += 1 * Time.deltaTime;
                // The "#" format rounds to a whole number and prints nothing for zero.
                relogio.text = PlayerPrefs.GetFloat("Minutos").ToString("#") + ":" + PlayerPrefs.GetFloat("Segundos").ToString("#");
            }
            else
                if(winner)
                {
                    SceneManager.LoadScene("Creditos");
                }
        }
        if (winner)
        {
            if (Input.GetButtonDown("Cancel"))
            {
                SceneManager.LoadScene("Creditos");
            }
        }
        
    }
    public void Sair()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void Jogar()
    {
        SceneManager.LoadScene("GamePlay");
    }
    public void Creditos()
    {
        SceneManager.LoadScene("Creditos");
    }


}
