/*
 * Checks the shop and enemy scripts end to end through Program: each test first calls LoadScene,
 * which resets the scene and PlayerPrefs and has already run Awake, Start and one Update frame,
 * then clicks buttons, runs frames or sends animation messages and reads PlayerPrefs, button
 * states and transforms. FindButton, enemy and shop refer to the last loaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the scene, PlayerPrefs and ScoreManager.instance are shared, so the tests run one at a time.
public class Tests
{
    /// <summary>
    /// A skin's index here is its saved PlayerSphere value, and its buttons are named skin plus
    /// BtnGET or BtnSET.
    /// </summary>
    private static readonly string[] Skins = { "standard", "star", "gSkull", "eye", "vSkull", "ySkull" };

    private static bool[] GetButtonsOn()
    {
        return Skins.Skip(1).Select(s => Program.FindButton(s + "BtnGET").interactable).ToArray();
    }

    /// <summary>
    /// A saved value outside 0 to 5, such as 9, still shows the standard label.
    /// </summary>
    [Theory]
    [InlineData(0, "standard")]
    [InlineData(1, "star")]
    [InlineData(2, "gSkull")]
    [InlineData(3, "eye")]
    [InlineData(4, "vSkull")]
    [InlineData(5, "ySkull")]
    [InlineData(9, "standard")]
    public void OpenShopShowsTheSavedSkinsLabel(int playerSphere, string shown)
    {
        Program.LoadScene("PlayerSphere=" + playerSphere);
        Assert.Equal(new[] { shown + "BtnSET" }, Program.Equipped());
    }

    [Fact]
    public void ShopFrameEnablesGetButtonsFromFiveHundredStars()
    {
        Program.LoadScene();
        // LoadScene's DeleteAll cleared every key, so Awake, Start or the first frame must have
        // written Stars as 0.
        Assert.True(PlayerPrefs.HasKey("Stars"));
        Assert.Equal(0, PlayerPrefs.GetInt("Stars"));
        Assert.DoesNotContain(true, GetButtonsOn());

        // 499 and 500 bracket the limit of 500 stars.
        Program.LoadScene("Stars=499");
        Assert.DoesNotContain(true, GetButtonsOn());

        Program.LoadScene("Stars=500");
        Assert.DoesNotContain(false, GetButtonsOn());
    }

    [Fact]
    public void ShopFrameMarksOwnedSkins()
    {
        // A key set to 1 marks the skin owned: its GET button and its SET button's Text hide, and
        // the SET button becomes clickable.
        Program.LoadScene("Stars=500", "STARSPHERE=1", "GSKULLSPHERE=1", "EYESPHERE=1", "VSKULLSPHERE=1", "YSKULLSPHERE=1");
        foreach (string skin in Skins.Skip(1))
        {
            Assert.False(Program.FindButton(skin + "BtnGET").gameObject.activeInHierarchy);
            Assert.False(Program.FindButton(skin + "BtnSET").transform.Find("Text").gameObject.activeInHierarchy);
            Assert.True(Program.Click(skin + "BtnSET"));
        }
    }

    [Fact]
    public void BuyingTakesFiveHundredAndDisablesGetButtonsUntilTheNextFrame()
    {
        string[] keys = { "STARSPHERE", "GSKULLSPHERE", "EYESPHERE", "VSKULLSPHERE", "YSKULLSPHERE" };
        // 2700 buys all five skins at 500 each, leaving 2200 − 500·i after buy i, and 200 at the
        // end.
        Program.LoadScene("Stars=2700");
        for (int i = 0; i < keys.Length; i++)
        {
            Assert.True(Program.Click(Skins[i + 1] + "BtnGET"));
            Assert.Equal(2200 - 500 * i, PlayerPrefs.GetInt("Stars"));
            Assert.Equal(1, PlayerPrefs.GetInt(keys[i]));
            // Right after a buy every GET button is off, whatever Stars remain, until the Frame
            // below turns them back on for the next click.
            Assert.DoesNotContain(true, GetButtonsOn());
            Program.Frame();
        }
        Assert.Equal(keys.Length, Program.shop.audioFX.plays);
    }

    [Fact]
    public void EquippingSavesTheSkinAndMovesTheLabel()
    {
        Program.LoadScene("STARSPHERE=1", "GSKULLSPHERE=1", "EYESPHERE=1", "VSKULLSPHERE=1", "YSKULLSPHERE=1");
        // Goes from ySkull down to standard, so each click moves the label off the skin equipped
        // just before.
        for (int i = Skins.Length - 1; i >= 0; i--)
        {
            Assert.True(Program.Click(Skins[i] + "BtnSET"));
            Assert.Equal(i, PlayerPrefs.GetInt("PlayerSphere"));
            Assert.Equal(new[] { Skins[i] + "BtnSET" }, Program.Equipped());
        }
        Assert.Equal(Skins.Length, Program.shop.audioFX.plays);
    }

    [Fact]
    public void ClosingHidesThePanelAndShowsTheTitleAndStartButton()
    {
        Program.LoadScene();
        Assert.True(Program.Click("closeBtn"));
        Assert.False(Program.shop.GetComponent<Animator>().GetBool("ShowShopPanel"));
        Assert.True(Program.shop.title.activeInHierarchy);
        Assert.True(Program.shop.startBtn.image.enabled);
        Assert.Equal(1, Program.shop.audioFX.plays);
    }

    /// <summary>
    /// For a rotation about z alone, the local up axis turns into (−2zw, w² − z²); this compares
    /// it, to three places, with the unit direction from from to to, which is (−0.6, −0.8) from (6,
    /// 8) to the origin.
    /// </summary>
    private static void AssertUpAxisPointsAt(Vector3 from, Vector3 to)
    {
        Quaternion q = Program.enemy.transform.rotation;
        float distance = Vector2.Distance(from, to);
        Assert.Equal((to.x - from.x) / distance, -2 * q.z * q.w, 3);
        Assert.Equal((to.y - from.y) / distance, q.w * q.w - q.z * q.z, 3);
    }

    [Fact]
    public void EnemyTurnsToAndChasesThePlayerWithinThirteenUnits()
    {
        // The enemy starts at (6, 8), 10 units from the player, and the first frame has run.
        Program.LoadScene();
        Transform enemy = Program.enemy.transform;
        // One frame covered 0.5 of the 10 units toward the origin: (6, 8) minus 5% of itself is
        // (5.7, 7.6).
        Assert.Equal(5.7f, enemy.position.x, 3);
        Assert.Equal(7.6f, enemy.position.y, 3);
        AssertUpAxisPointsAt(new Vector3(6, 8, 0), new Vector3(0, 0, 0));

        // 15.7 units away, beyond 13: the enemy keeps x at 5.7 but still turns to face the player.
        Vector3 far = new Vector3(-10, 7.6f, 0);
        Program.player.transform.position = far;
        Program.Frame();
        Assert.Equal(5.7f, enemy.position.x, 3);
        AssertUpAxisPointsAt(enemy.position, far);

        // 0.1 away, under one 0.5 step, so the enemy lands exactly on the player.
        Vector3 near = new Vector3(5.8f, 7.6f, 0);
        Program.player.transform.position = near;
        Program.Frame();
        Assert.Equal(near, enemy.position);

        Object.Destroy(Program.player);
        Program.player.transform.position = new Vector3(0, 0, 0);
        Program.Frame();
        Assert.Equal(near, enemy.position);
    }

    [Fact]
    public void DestroySimpleEnemyAddsFiveAndRemovesTheEnemy()
    {
        Program.LoadScene();
        Program.enemy.SendMessage("destroySimpleEnemy");
        Assert.Equal(5, ScoreManager.instance.score);
        Assert.DoesNotContain(Program.enemy, GameObject.scene);
        Assert.True(Program.enemy == null);
    }

    [Fact]
    public void DisableColliderDisablesTheEnemysCollider()
    {
        Program.LoadScene();
        Program.enemy.SendMessage("disableCollider");
        Assert.False(Program.enemy.GetComponent<CapsuleCollider2D>().enabled);
    }
}
