// Plays Unity's part for the scripts in src/: builds each scene in code, runs one frame for each line
// of input, sends the engine's messages and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the state the host keeps between frames; the scripts themselves live on objects in the
/// static GameObject.scene list, which Carregar rebuilds for each scene.
/// </summary>
public class Jogo
{
    public string cena;
    /// <summary>
    /// Set once the scripts ask to quit; Main then stops reading input and Tela reports the exit.
    /// </summary>
    public bool fim;
    /// <summary>
    /// Name of the clip the player's AudioSource started during the last frame, or "-" when none;
    /// Ler resets it for each input line.
    /// </summary>
    string tocado;
    /// <summary>
    /// Objects that already received Start, so each gets it exactly once per scene; Carregar
    /// empties it together with the scene list.
    /// </summary>
    readonly HashSet<GameObject> iniciados = new();

    public static void Main()
    {
        var jogo = new Jogo();
        Console.WriteLine(jogo.Tela());
        // fim is tested before each read, so no line is consumed after the scripts quit; a null
        // from ReadLine ends the run at end of input.
        for (string linha; !jogo.fim && (linha = Console.ReadLine()) != null;)
            Console.WriteLine(jogo.Ler(linha));
        if (!jogo.fim) Console.WriteLine("Fim da entrada: saiu");
    }

    public Jogo(string primeira = "MainMenu")
    {
        // These members are static and outlive any one Jogo, so each new game resets them; every
        // frame counts as 0.1 seconds.
        Time.deltaTime = 0.1f;
        Input.axes.Clear();
        Application.quitRequested = false;
        Carregar(primeira);
    }

    /// <summary>
    /// Every object made here gets a 1 by 1 collider centred on (x, y) and joins the live scene
    /// list.
    /// </summary>
    static GameObject Novo(string nome, string tag = "Untagged", float x = 0, float y = 0)
    {
        var g = new GameObject(nome) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.AddComponent<Collider2D>();
        GameObject.scene.Add(g);
        return g;
    }

    void Carregar(string nome)
    {
        cena = nome;
        // Cleared before rebuilding, so Quadro does not load the same scene again after this one's
        // first frame.
        SceneManager.requested = null;
        GameObject.scene.Clear();
        iniciados.Clear();
        // One MesclasScript object sits in every scene; its four flags, picked from the scene
        // name, choose which scene's behaviour it runs, and Tela finds it to pick the screen.
        var menu = Novo("Menu").AddComponent<MesclasScript>();
        menu.mainMen = nome == "MainMenu";
        menu.credit = nome == "Creditos";
        menu.winner = nome == "Winner";
        menu.gamePlay = nome == "GamePlay";
        if (menu.winner) menu.relogio = menu.gameObject.AddComponent<Text>();
        if (!menu.gamePlay) return;

        var player = Novo("Player", "Player");
        var p = player.AddComponent<PlayerBahaviour>();
        p.playerRD = player.AddComponent<Rigidbody2D>();
        p.aniPlayer = player.AddComponent<Animator>();
        p.soundPlayer = player.AddComponent<AudioSource>();
        // The foot is a loose transform outside the scene list, fixed at y -1; the ground box made
        // below spans y -2 to -1, so that point lies on its top edge.
        p.foot = new GameObject("foot").transform;
        p.foot.position = new Vector3(0, -1);
        p.pulosnd = new AudioClip { name = "pulo" };
        p.getiten = new AudioClip { name = "item" };
        p.velocity = 5;
        p.forceJp = 8;
        // Bit 8, value 256, matching the ground's layer 8 below; the OverlapCircle stub tests mask
        // & (1 << layer).
        p.gdLay = 1 << 8;
        var chao = Novo("Ground", y: -1.5f);
        chao.layer = 8;
        chao.GetComponent<Collider2D>().size = new Vector2(40, 1);
        Novo("Ladder", "ladder", 6);

        var npcObj = Novo("Npc", x: 3);
        var npc = npcObj.AddComponent<Npc001>();
        npc.faladoperso = npcObj.AddComponent<Canvas>();
        npc.textododialogo = npcObj.AddComponent<Text>();
        npc.textoTimer = npcObj.AddComponent<Text>();
        npc.maxMissao = 5;
        // Three spawn points at x -8, 10 and 15, height 2; they are never added to the scene.
        npc.posicoesSpawn = new[] { -8f, 10f, 15f }.Select(x => new GameObject("Spawn") { transform = { position = new Vector3(x, 2) } }.transform).ToArray();
        npc.itens = new[] { "Chave", "Moeda", "Livro" }.Select(n =>
        {
            var item = Novo(n);
            // Taken out of the scene, so the three serve only as templates; Achar and
            // FindObjectOfType see an item only once a copy is instantiated.
            GameObject.scene.Remove(item);
            item.AddComponent<ItemBehaviour>().nomeItem = n;
            return item;
        }).ToArray();
    }

    /// <summary>
    /// Matches an object's name or its item's nomeItem; a copy is named like "Chave(Clone)", so
    /// commands reach spawned items through nomeItem.
    /// </summary>
    static GameObject Achar(string nome) =>
        GameObject.scene.FirstOrDefault(g => g.name == nome || g.GetComponent<ItemBehaviour>()?.nomeItem == nome);

    // One frame: Start to each new object, Update to all; a scene asked for is loaded and runs its first frame.
    void Quadro()
    {
        // Both loops walk a copy because scripts may add or destroy objects during a message;
        // Start reaches all new objects before any Update, and the if (g) test skips objects
        // destroyed earlier in the frame.
        foreach (var g in GameObject.scene.ToList()) if (iniciados.Add(g)) g.SendMessage("Start");
        foreach (var g in GameObject.scene.ToList()) if (g) g.SendMessage("Update");
        // Buttons count for one frame only, while axis values stay until another line changes
        // them.
        Input.buttonsDown.Clear();
        var som = Object.FindObjectOfType<PlayerBahaviour>()?.soundPlayer;
        // Records a clip started this frame, then clears isPlaying so the next frame reports only
        // a new Play.
        if (som && som.isPlaying)
        {
            tocado = som.clip.name;
            som.isPlaying = false;
        }
        // Quitting wins over a pending scene change; a new scene runs its first frame inside the
        // same call, and a scene that asks for another at once chains further.
        if (Application.quitRequested) fim = true;
        else if (SceneManager.requested != null)
        {
            Carregar(SceneManager.requested);
            Quadro();
        }
    }

    public string Ler(string linha)
    {
        var w = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string aviso = "";
        tocado = "-";
        switch (w.FirstOrDefault())
        {
            case "wait":
                // A missing or bad number parses as 0 and runs no frame. Starting half a step in,
                // wait 1 runs t = 0.05, 0.15 … 0.95, ten frames, and the offset keeps float drift
                // from adding one; wait returns without the extra frame at the end of Ler.
                float.TryParse(w.ElementAtOrDefault(1), CultureInfo.InvariantCulture, out float segundos);
                for (float t = 0.05f; t < segundos && !fim; t += Time.deltaTime) Quadro();
                return Tela();
            case "enter" or "exit" or "hit":
                // A missing first name becomes "", which matches nothing and gives the warning;
                // the second name defaults to Player.
                GameObject a = Achar(w.ElementAtOrDefault(1) ?? ""), b = Achar(w.ElementAtOrDefault(2) ?? "Player");
                var mensagem = w[0] == "hit" ? "OnCollisionEnter2D" : w[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                if (a == null || b == null)
                    aviso = "Nome desconhecido: " + linha + "\n";
                else
                {
                    // Both objects get the message naming the other side: hit passes a
                    // Collision2D, enter and exit pass the other's collider.
                    a.SendMessage(mensagem, w[0] == "hit" ? new Collision2D { gameObject = b } : b.GetComponent<Collider2D>());
                    b.SendMessage(mensagem, w[0] == "hit" ? new Collision2D { gameObject = a } : a.GetComponent<Collider2D>());
                }
                break;
            // Outside GamePlay there is no Ground, so the guard fails and the word falls to
            // default as unknown; air drops the ground to y -100, far from the foot point.
            case "ground" or "air" when Achar("Ground") is { } chao:
                chao.transform.position = new Vector3(0, w[0] == "ground" ? -1.5f : -100);
                break;
            // Only the four button names pass; the name is sent as a method name to the Menu
            // object's script.
            case "click" when new[] { "Jogar", "Creditos", "Sair", "Quit" }.Contains(w[^1]):
                Achar("Menu").SendMessage(w[1]);
                break;
            default:
                // An empty line has no words and just runs a frame; unknown words each add a
                // warning line.
                foreach (var palavra in w)
                    if (palavra.StartsWith("Horizontal=") && float.TryParse(palavra[11..], CultureInfo.InvariantCulture, out float eixo))
                        Input.axes["Horizontal"] = eixo;
                    else if (palavra is "Jump" or "Fire1" or "Cancel")
                        Input.buttonsDown.Add(palavra);
                    else
                        aviso += "Palavra desconhecida: " + palavra + "\n";
                break;
        }
        // Every command but wait applies its input and then runs exactly one frame.
        Quadro();
        return aviso + Tela();
    }

    // What the screen shows now.
    public string Tela()
    {
        // Checked in this order: quit, the Winner clock, plain scenes by name, then the full
        // GamePlay status.
        if (fim) return "Saiu (Quit)";
        var menu = Object.FindObjectOfType<MesclasScript>();
        if (menu.winner) return "[Winner] tempo " + menu.relogio.text;
        if (!menu.gamePlay) return $"[{cena}]";
        var p = Object.FindObjectOfType<PlayerBahaviour>();
        var npc = Object.FindObjectOfType<Npc001>();
        var item = Object.FindObjectOfType<ItemBehaviour>();
        var a = p.aniPlayer;
        // The item part appears only while a spawned copy is in the scene; the Vector2 cast prints
        // the position as (x, y) with at most one decimal.
        return $"[GamePlay] vel {p.playerRD.velocity} rightlook={p.rightlook} onGd={p.onGd} onladder={p.onladder}"
            + $" Correndo={a.GetFloat("Correndo")} Pulando={a.GetBool("Pulando")} VeloY={a.GetFloat("VeloY")} som {tocado}"
            + $" | timer {npc.textoTimer.text} | missão {npc.contagemMissao}/{npc.maxMissao}"
            + (item ? $" | item {item.nomeItem} {(Vector2)item.transform.position}" : "")
            + (npc.faladoperso.enabled ? " | fala: " + npc.textododialogo.text : "");
    }
}
