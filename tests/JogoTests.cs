/*
 * Drives the scripts through Jogo as the console does, feeding lines to Ler and checking script
 * fields found with FindObjectOfType. Each new Jogo resets the scene list, axes and quit flag, but
 * PlayerPrefs and Console output stay static across tests. GamePlay and Missao give the usual
 * starting points, and a frame is 0.1 seconds, so wait N runs ten frames per second.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scripts in src/, run as the example builds and runs them.
public class JogoTests
{
    static T Achar<T>() where T : Component => Object.FindObjectOfType<T>();

    static Jogo GamePlay()
    {
        var jogo = new Jogo("GamePlay");
        // Runs the first frame, so every script has had Start and one Update with no input.
        jogo.Ler("");
        return jogo;
    }

    // Talks to the NPC, starts the mission and waits a frame for the dialogue to name the item.
    static Npc001 Missao(Jogo jogo)
    {
        jogo.Ler("enter Npc");
        jogo.Ler("Fire1");
        jogo.Ler("");
        return Achar<Npc001>();
    }

    [Fact]
    public void RunAndTurn()
    {
        var jogo = GamePlay();
        var p = Achar<PlayerBahaviour>();
        p.playerRD.velocity = new Vector2(0, 3);
        jogo.Ler("Horizontal=-1");
        // Axis -1 times velocity 5 gives x = -5, while y keeps the 3 set above because the stub
        // body has no gravity.
        Assert.Equal(new Vector2(-5, 3), p.playerRD.velocity);
        Assert.False(p.rightlook);
        Assert.Equal(180, p.transform.eulerAngles.y);
        Assert.Equal(1, p.aniPlayer.GetFloat("Correndo"));
        Assert.Equal(3, p.aniPlayer.GetFloat("VeloY"));
        jogo.Ler("Horizontal=1");
        Assert.Equal(0, p.transform.eulerAngles.y);
    }

    [Fact]
    public void JumpOnlyFromGroundAndOffLadder()
    {
        var jogo = GamePlay();
        var p = Achar<PlayerBahaviour>();
        // The jump sets y to forceJp 8, and the pulo clip shows through Quadro's sound capture.
        Assert.Contains("som pulo", jogo.Ler("Jump"));
        Assert.Equal(new Vector2(0, 8), p.playerRD.velocity);
        p.playerRD.velocity = new Vector2(0, 0);
        jogo.Ler("air");
        jogo.Ler("Jump");
        Assert.True(p.aniPlayer.GetBool("Pulando"));
        jogo.Ler("ground");
        jogo.Ler("enter Ladder");
        jogo.Ler("Jump");
        Assert.Equal(0, p.playerRD.velocity.y);
        // The test expects leaving any trigger, here the NPC's, to let the jump through again.
        jogo.Ler("exit Npc");
        jogo.Ler("Jump");
        Assert.Equal(8, p.playerRD.velocity.y);
    }

    [Fact]
    public void OnlyThePlayerCollectsAnItem()
    {
        var jogo = GamePlay();
        Missao(jogo);
        var item = Achar<ItemBehaviour>();
        // An item touching the NPC must stay; only the hit with the default Player collects it.
        jogo.Ler($"hit {item.nomeItem} Npc");
        Assert.True(item.gameObject);
        Assert.Contains("som item", jogo.Ler($"hit {item.nomeItem}"));
        // Null because Destroy takes the copy out of the scene at once.
        Assert.Null(Achar<ItemBehaviour>());
        Assert.True(Achar<PlayerBahaviour>().concluido);
    }

    [Fact]
    public void QuestDialogue()
    {
        var jogo = GamePlay();
        var npc = Achar<Npc001>();
        jogo.Ler("Fire1");
        Assert.False(npc.inMisson || npc.faladoperso.enabled);
        Missao(jogo);
        Assert.True(npc.faladoperso.enabled && npc.começacontar);
        var item = Achar<ItemBehaviour>();
        // Spawned copies are parented to one of the three spawn points.
        Assert.Contains(item.transform.parent, npc.posicoesSpawn);
        Assert.Equal("Me traga 5 itens no menor tempo começe com: " + item.nomeItem, npc.textododialogo.text);
        jogo.Ler($"hit {item.nomeItem}");
        Assert.Equal("Obrigado você trouxe o item correto", npc.textododialogo.text);
        jogo.Ler("Fire1");
        Assert.Equal(1, npc.contagemMissao);
        Assert.False(Achar<PlayerBahaviour>().concluido);
        jogo.Ler("Fire1");
        jogo.Ler("");
        Assert.Equal("Faltam 4 itens agora procure: " + Achar<ItemBehaviour>().nomeItem, npc.textododialogo.text);
        jogo.Ler("exit Npc");
        Assert.False(npc.faladoperso.enabled);
    }

    [Fact]
    public void ClockRollsOverAndStopsAtTheLastItem()
    {
        var jogo = GamePlay();
        var npc = Missao(jogo);
        // 650 frames of 0.1 s make 65 seconds, past one minute.
        jogo.Ler("wait 65");
        Assert.StartsWith("1:", npc.textoTimer.text);
        Assert.InRange(npc.seg, 4, 7);
        // Skips to the last item, so the next delivery ends the quest.
        npc.contagemMissao = npc.maxMissao - 1;
        jogo.Ler($"hit {Achar<ItemBehaviour>().nomeItem}");
        jogo.Ler("Fire1");
        jogo.Ler("");
        Assert.True(npc.termAFase);
        var parado = npc.textoTimer.text;
        jogo.Ler("wait 2");
        Assert.Equal(parado, npc.textoTimer.text);
    }

    [Fact]
    public void WinnerLoadsAboutFiveSecondsAfterTheQuest()
    {
        var jogo = GamePlay();
        Missao(jogo).contagemMissao = 4;
        jogo.Ler("wait 7");
        jogo.Ler($"hit {Achar<ItemBehaviour>().nomeItem}");
        jogo.Ler("Fire1");
        // 45 frames after the last delivery the scene is still GamePlay; ten more load Winner.
        jogo.Ler("wait 4.5");
        Assert.Equal("GamePlay", jogo.cena);
        Assert.Equal("[Winner] tempo :7", jogo.Ler("wait 1"));
    }

    [Fact]
    public void WinnerShowsTheTimeThenTheCredits()
    {
        PlayerPrefs.SetFloat("Minutos", 2);
        PlayerPrefs.SetFloat("Segundos", 7);
        var jogo = new Jogo("Winner");
        // 190 frames still show the saved 2:7, twenty more reach the credits, and Cancel skips
        // there at once.
        Assert.Equal("[Winner] tempo 2:7", jogo.Ler("wait 19"));
        Assert.Equal("[Creditos]", jogo.Ler("wait 2"));
        Assert.Equal("[Creditos]", new Jogo("Winner").Ler("Cancel"));
    }

    [Fact]
    public void CancelLeavesTheCreditsThenQuits()
    {
        var jogo = new Jogo("Creditos");
        Assert.Equal("[MainMenu]", jogo.Ler("Cancel"));
        var saida = new StringWriter();
        // Captures Console output so the Debug.Log line written on quit can be checked.
        Console.SetOut(saida);
        Assert.Equal("Saiu (Quit)", jogo.Ler("Cancel"));
        Assert.Equal("Deu Quit", saida.ToString().Trim());
    }

    [Fact]
    public void MenuButtons()
    {
        var jogo = new Jogo();
        // Only the first ten characters, since the GamePlay line goes on with the full status.
        Assert.Equal("[GamePlay]", jogo.Ler("click Jogar")[..10]);
        Assert.Equal("[Creditos]", jogo.Ler("click Creditos"));
        Assert.Equal("[MainMenu]", jogo.Ler("click Sair"));
        Assert.Equal("Saiu (Quit)", jogo.Ler("click Quit"));
    }
}
