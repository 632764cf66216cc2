/*
 * Runs a shop panel where the player spends a saved "Stars" balance to unlock sphere skins and
 * picks which one is equipped. All state lives in PlayerPrefs: the star count, a 0/1 flag per
 * buyable sphere, and the equipped sphere as a Player enum value. Start wires each GET (buy) and
 * SET (equip) button and marks the saved choice. Update then re-reads PlayerPrefs every frame and
 * derives button states from it, so the buy handlers only write prefs and switch buy buttons off,
 * leaving the next frame to re-enable or hide them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// The integer order of these members is what gets saved under "PlayerSphere" (STANDARD 0, STAR
    /// 1, GSKULL 2, EYE 3, VSKULL 4, YSKULL 5), so reordering or inserting members changes which
    /// sphere an existing save selects.
    /// </summary>
    private enum Player { STANDARD, STAR, GSKULL, EYE, VSKULL, YSKULL };

    public Button closeBtn;
    public GameObject title;
    public Button startBtn;
    public Button starBtnGET;
    public Button ySkullBtnGET;
    public Button eyeBtnGET;
    public Button vSkullBtnGET;
    public Button gSkullBtnGET;
    public Button standardBtnSET;
    public Button starBtnSET;
    public Button ySkullBtnSET;
    public Button eyeBtnSET;
    public Button vSkullBtnSET;
    public Button gSkullBtnSET;
    private int stars;
    public AudioSource audioFX;

    // Start is called before the first frame update
    void Start()
    {
        //GET buttons
        closeBtn.onClick.AddListener(CloseShop);
        // Each buyable sphere has a GET handler that purchases it and a SET handler that equips
        // it; the standard sphere has only a SET button among these fields, so it needs no
        // purchase.
        starBtnGET.onClick.AddListener(StarSphereActive);
        gSkullBtnGET.onClick.AddListener(GSkullSphereActive);
        vSkullBtnGET.onClick.AddListener(VSkullSphereActive);
        eyeBtnGET.onClick.AddListener(EyeSphereActive);
        ySkullBtnGET.onClick.AddListener(YSkullSphereActive);

        //SET buttons
        starBtnSET.onClick.AddListener(StarSphereSelect);
        gSkullBtnSET.onClick.AddListener(GSkullSphereSelect);
        vSkullBtnSET.onClick.AddListener(VSkullSphereSelect);
        eyeBtnSET.onClick.AddListener(EyeSphereSelect);
        ySkullBtnSET.onClick.AddListener(YSkullSphereSelect);
        standardBtnSET.onClick.AddListener(StandardSphereSelect);

        //set equipped onload
        setStartEquipped();
    }

    // Update is called once per frame
    void Update()
    {
        //call stars or set to zero
        if (PlayerPrefs.HasKey("Stars"))
        {
            stars = PlayerPrefs.GetInt("Stars");
        }
        else
        {
            // A missing key is created as 0, so the 500-star check below always compares against a
            // defined balance.
            PlayerPrefs.SetInt("Stars", 0);
            stars = 0;
        }

        //change buttons to interactable if available
        if (stars >= 500)
        {
            // GET buttons are only switched on here, never off; turning them off is left to
            // ResetAllButtons after a purchase, and owned spheres are skipped because their GET
            // button is hidden below.
            if (PlayerPrefs.GetInt("STARSPHERE") == 0)
            {
                starBtnGET.interactable = true;
            }
            if (PlayerPrefs.GetInt("GSKULLSPHERE") == 0)
            {
                gSkullBtnGET.interactable = true;
            }
            if (PlayerPrefs.GetInt("VSKULLSPHERE") == 0)
            {
                vSkullBtnGET.interactable = true;
            }
            if (PlayerPrefs.GetInt("EYESPHERE") == 0)
            {
                eyeBtnGET.interactable = true;
            }
            if (PlayerPrefs.GetInt("YSKULLSPHERE") == 0)
            {
                ySkullBtnGET.interactable = true;
            }
        }

        //set players to interactable if acquired
        if (PlayerPrefs.GetInt("STARSPHERE") == 1)
        {
            // For an owned sphere, the SET button's direct child named "Text" is hidden, the
            // button becomes usable and its GET button is deactivated; this repeats every frame
            // with the same result.
            starBtnSET.transform.Find("Text").gameObject.SetActive(false);
            starBtnSET.interactable = true;
            starBtnGET.gameObject.SetActive(false);

        }
        if (PlayerPrefs.GetInt("GSKULLSPHERE") == 1)
        {
            gSkullBtnSET.transform.Find("Text").gameObject.SetActive(false);
            gSkullBtnSET.interactable = true;
            gSkullBtnGET.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("VSKULLSPHERE") == 1)
        {
            vSkullBtnSET.transform.Find("Text").gameObject.SetActive(false);
            vSkullBtnSET.interactable = true;
            vSkullBtnGET.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("EYESPHERE") == 1)
        {
            eyeBtnSET.transform.Find("Text").gameObject.SetActive(false);
            eyeBtnSET.interactable = true;
            eyeBtnGET.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("YSKULLSPHERE") == 1)
        {
            ySkullBtnSET.transform.Find("Text").gameObject.SetActive(false);
            ySkullBtnSET.interactable = true;
            ySkullBtnGET.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the panel through the ShowShopPanel bool on this object's Animator, then restores the
    /// title and the start button image.
    /// </summary>
    void CloseShop()
    {
        audioFX.Play();
        //Close Shop
        GetComponent<Animator>().SetBool("ShowShopPanel", false);
        //Show title
        title.SetActive(true);
        //Show Start Button
        startBtn.image.enabled = true;
    }

    //get buttons
    void StarSphereActive()
    {
        audioFX.Play();
        // Each purchase costs a fixed 500 stars. Example: with 1200 stars, buying leaves 700, and
        // the next Update re-enables the other unowned GET buttons since 700 is at least 500; a
        // second purchase leaves 200 and they stay off.
        stars -= 500;
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("STARSPHERE", 1);
        // Disabling every GET button right after the write stops a second click from spending
        // again before Update has re-read the new balance and flags.
        ResetAllButtons();
    }

    void GSkullSphereActive()
    {
        audioFX.Play();
        stars -= 500;
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("GSKULLSPHERE", 1);
        ResetAllButtons();
    }

    void YSkullSphereActive()
    {
        audioFX.Play();
        stars -= 500;
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("YSKULLSPHERE", 1);
        ResetAllButtons();
    }

    void VSkullSphereActive()
    {
        audioFX.Play();
        stars -= 500;
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("VSKULLSPHERE", 1);
        ResetAllButtons();
    }

    void EyeSphereActive()
    {
        audioFX.Play();
        stars -= 500;
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("EYESPHERE", 1);
        ResetAllButtons();
    }

    //set buttons
    void StarSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.STAR);
        // GameObject.Find returns only active objects, so this hides whichever Equipped marker is
        // currently shown before this button's marker is shown; if no marker is active it returns
        // null and the SetActive call throws a NullReferenceException.
        GameObject.Find("Equipped").SetActive(false);
        // transform.Find with a plain name searches only direct children, so the marker must be an
        // immediate child named Equipped.
        starBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }

    void GSkullSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.GSKULL);
        GameObject.Find("Equipped").SetActive(false);
        gSkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }
    void VSkullSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.VSKULL);
        GameObject.Find("Equipped").SetActive(false);
        vSkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }
    void EyeSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.EYE);
        GameObject.Find("Equipped").SetActive(false);
        eyeBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }
    void YSkullSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.YSKULL);
        GameObject.Find("Equipped").SetActive(false);
        ySkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }
    void StandardSphereSelect()
    {
        audioFX.Play();
        PlayerPrefs.SetInt("PlayerSphere", (int)Player.STANDARD);
        GameObject.Find("Equipped").SetActive(false);
        standardBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
    }

    //set equipped label onload
    void setStartEquipped()
    {
        // GetInt returns 0 when there is no "PlayerSphere" key, so a fresh save marks STANDARD; a
        // stored value outside 0 to 5 matches no case and leaves the markers as the scene set
        // them.
        switch (PlayerPrefs.GetInt("PlayerSphere"))
        {
            case (int)Player.STANDARD:
                GameObject.Find("Equipped").SetActive(false);
                standardBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
            case (int)Player.STAR:
                GameObject.Find("Equipped").SetActive(false);
                starBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
            case (int)Player.GSKULL:
                GameObject.Find("Equipped").SetActive(false);
                gSkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
            case (int)Player.EYE:
                GameObject.Find("Equipped").SetActive(false);
                eyeBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
            case (int)Player.VSKULL:
                GameObject.Find("Equipped").SetActive(false);
                vSkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
            case (int)Player.YSKULL:
                GameObject.Find("Equipped").SetActive(false);
                ySkullBtnSET.transform.Find("Equipped").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only GET buttons are touched; SET buttons and visibility are left to Update, which
    /// re-enables unowned GET buttons while the balance is still at least 500.
    /// </summary>
    void ResetAllButtons()
    {
        //get buttons off
        starBtnGET.interactable = false;
        gSkullBtnGET.interactable = false;
        vSkullBtnGET.interactable = false;
        eyeBtnGET.interactable = false;
        ySkullBtnGET.interactable = false;
    }
}
