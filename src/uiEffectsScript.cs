/*
 * Drives screen overlays: a tinted filter, a sized spotlight and a fading dark panel. Start finds
 * the shared gameVALUES by the "mainCenter" tag and hides all three. Each physics tick FixedUpdate
 * hides the dark fade once its animation has finished. Unless the game is paused, it also rebuilds
 * the filter from the current state of play.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class uiEffectsScript : MonoBehaviour
{
    [SerializeField] private GameObject spotLight;
    [SerializeField] private GameObject filter;
    [SerializeField] private GameObject darkFade;

    private float screenWidthRatio;
    private float screenHeightRatio;

    private gameVALUES gameVALUES;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        gameVALUES = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        disableEffects();
    }

    void FixedUpdate()
    {
        // This check runs before the pause return, so the dark fade still hides itself while the
        // game is paused.
        if (darkFade.activeInHierarchy == true) {
            // normalizedTime reaches 1 when layer 0's current state has played through once, so
            // the panel stays up for exactly one run of its animation.
            if (darkFade.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                darkFade.SetActive(false);
            }
        }

        if (gameVALUES.paused == true) {
            return;
        }

        checkFilters();
    }

    void checkFilters()
    {
        // The filter is switched off on every tick and switched on again only while the state is
        // "greed", so leaving that state clears the tint on the next tick.
        filter.SetActive(false);
        if (gameVALUES.currentStateOfPlay == "greed")
        {
            setFilter(Color.red);
        }
    }

    /// <summary>
    /// "all" matches every branch and hides all three effects. Any other name hides only the
    /// matching effect, and an unknown name hides nothing.
    /// </summary>
    public void disableEffects(string specific="all")
    {
        if (specific == "all" | specific == "spotlight")
        {
            spotLight.SetActive(false);
        }
        if (specific == "all" | specific == "filter")
        {
            filter.SetActive(false);
        }
        if (specific == "all" | specific == "darkFade")
        {
            darkFade.SetActive(false);
        }
    }

    void setFilter(Color color)
    {
        filter.SetActive(true);
        Image filterImage = filter.GetComponent<Image>();
        filterImage.color = color;
        // Keeps the given RGB but forces alpha to 0.1, so for example Color.red becomes a faint
        // red tint over the screen.
        filterImage.color = new Color(filterImage.color.r, filterImage.color.g, filterImage.color.b, 0.1f);
    }
    
    // Set Spotlight to position; whether fat slot, or thin selection.
    public void setSpotLight(Vector2 pos, string type="slot")
    {
        spotLight.SetActive(true);
        RectTransform spotLightRect = spotLight.GetComponent<RectTransform>();
        spotLightRect.anchoredPosition = pos;
        Vector2 size = new Vector2();
        // A type not listed here leaves size at (0, 0), which shrinks the spotlight to nothing.
        switch(type)
        {
            case "slot":
                size = new Vector2(120, 120);
                break;
            case "selection":
                size = new Vector2(560, 275);
                break;
            case "button":
                size = new Vector2(125, 90);
                break;
            case "egg":
                size = new Vector2(145, 130);
                break;
        }
        screenHeightRatio = size.magnitude;
        spotLightRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        spotLightRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);

    }

    public void setDarkFade()
    {
        darkFade.SetActive(true);
    }
}
