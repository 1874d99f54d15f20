/*
 * Selects the active camera and lights for the current game screen, read from the shared
 * gameVALUES component, and animates lighting every physics step. checkArea turns every camera and
 * light off, then enables one camera and one light according to mode, area or state; setCamera
 * keeps that camera's Animator, which FixedUpdate polls while a camera animation is tracked in
 * actingCamera. setLightEffect("flash") starts a thunder flash that lightGimmicks fades out. The
 * shelter light spins while active and unpaused, and the shadow setting is copied to all lights
 * each step.
 */
using UnityEngine;

public class cameraLightsScript : MonoBehaviour
{
    private gameVALUES gameVALUES;

    #region object arrays
    [SerializeField] private GameObject backupCamera;
    [SerializeField] private GameObject[] cameras;
    /// <summary>
    /// Index 0 is used as the shelter light and index 1 as the field light; cameras are addressed
    /// by indices 0 to 4 in checkArea.
    /// </summary>
    [SerializeField] private GameObject[] lights;
    #endregion

    private GameObject mainCamera;
    private Animator mainCameraAnimator;

    private string lightEffect;
    /// <summary>
    /// Current flash intensity, counting down from 5 while lightEffect is "flash".
    /// </summary>
    private float lightEffectCtr;
    private float fieldCtr;
    private float shellterCtr;
    /// <summary>
    /// "none" means no camera animation is being tracked; while it holds anything else a camera
    /// must already have been chosen by setCamera, because mainCameraAnimator is read.
    /// </summary>
    public string actingCamera;
    private bool loseEntered;

    void Start()
    {
        gameVALUES = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        fieldCtr = 0;
        lightEffect = "normal";
        actingCamera = "none";
    }
    private void FixedUpdate()
    {
        // Runs before the pause check, so a flash keeps fading while the game is paused.
        lightGimmicks();
        foreach (GameObject l in lights)
        {
            if (gameVALUES.shadows)
            {
                l.GetComponent<Light>().shadows = LightShadows.Soft;
            }
            else
            {
                l.GetComponent<Light>().shadows = LightShadows.None;
            }
        }
        if (actingCamera != "none")
        {
            AnimatorStateInfo state = mainCameraAnimator.GetCurrentAnimatorStateInfo(0);
            // The lose trigger only takes effect on the animator's next update, so the lose
            // animation is treated as finished once the animator has entered the "lose" state and
            // left it again.
            if (state.IsName("lose"))
            {
                loseEntered = true;
            }
            if(actingCamera == "lose" && loseEntered && !state.IsName("lose"))
            {
                actingCamera = "none";
            }
        }
        // Pausing stops only the counter and the shelter light rotation below.
        if (gameVALUES.paused)
        {
            return;
        }
        fieldCtr += Time.fixedDeltaTime;
        shellterLightGimmick();
    }
    #region AnimateCamera
    public void AnimateCamera(string type = "")
    {
        actingCamera = type;
        if(type == "lose")
        {
            // Cleared so an earlier pass through the "lose" state cannot end the new animation at
            // once.
            loseEntered = false;
            gameVALUES.area = "field";
            // In "mainGame" mode this selects camera 1, so the trigger below goes to the field
            // camera's Animator.
            checkArea();
            mainCameraAnimator.SetTrigger("lose");
        }
    }
    #endregion

    private void lightGimmicks()
    {
        Light fieldLight = lights[1].GetComponent<Light>();
        // Reset to 1 every step; endless mode returns here, so it never shows a flash.
        fieldLight.intensity = 1;
        if(gameVALUES.gameMode == "endless") { return; }
        fieldCtr = 0;
        if(lightEffect == "flash")
        {
            // Fades 2 units per second, e.g. from 5 down to 1 in 2 seconds, then switches back to
            // "normal".
            lightEffectCtr -= Time.fixedDeltaTime * 2f;
            fieldLight.intensity = lightEffectCtr;
            if(lightEffectCtr <= 1)
            {
                setLightEffect("normal");
            }
        }
        else{
            fieldLight.intensity = 1f;
        }
    }

    #region functions
    public void setLightEffect(string effect)
    {
        lightEffect = effect;
        // Any other string is stored as the effect but sets no counter, and lightGimmicks then
        // holds intensity at 1.
        switch (effect)
        {
            case "normal":
                lightEffectCtr = 0;
                break;
            case "flash":
                lightEffectCtr = 5f;
                gameVALUES.soundManager.Play("thunder");
                break;
        }
        
    }
    /// <summary>
    /// Must be called again after mode, area, state or level change; an unmatched value leaves
    /// every camera and light off.
    /// </summary>
    public void checkArea()
    {
        resetCamerasNLights();
        switch (gameVALUES.mode)
        {
            case "mainGame":
                switch (gameVALUES.area)
                {
                    case "shellter":
                        setCamera(0);
                        lights[0].SetActive(true);
                        break;
                    case "field":
                        setCamera(1);
                        setFieldLight();
                        break;
                }
                break;
            case "catchOrCrack":
                setCamera(2);
                setFieldLight() ;
                break;
            case "menu":
                switch (gameVALUES.state)
                {
                    case "title":
                        setCamera(3);
                        lights[0].SetActive(true);
                        break;
                    case "mainMenu":
                        setCamera(4);
                        setFieldLight();
                        break;
                }

                break;
        }
    }
    void shellterLightGimmick()
    {
        if (!lights[0].activeInHierarchy) { return; }
        // Rotates 100 degrees per second; tRotate is read before the wrap, so a step can show an
        // angle just past 360 before the counter restarts at 0.
        shellterCtr += Time.fixedDeltaTime * 100f;
        GameObject shellterLight = lights[0];
        Light shellLight = shellterLight.GetComponent<Light>();
        float tRotate = shellterCtr;
        if (shellterCtr >= 360) { shellterCtr = 0; }
        shellterLight.transform.eulerAngles = new Vector3(92f, tRotate, 0);
        // The light keeps rotating while switched off, since only its intensity depends on the
        // flag.
        if (gameVALUES.shellterLight) {
            shellLight.intensity = 4;
        }else{
            shellLight.intensity = 0;
        }
    }
    /// <summary>
    /// Tilt defaults to 50 degrees and white; level 2 gives 30 and blue, level 4 gives 135 and
    /// grey, level 5 keeps 50 but turns orange, and "catchOrCrack" overrides every level with 115
    /// and white.
    /// </summary>
    void setFieldLight(){
        GameObject fieldLight = lights[1];
        fieldLight.SetActive(true);
        Light field = fieldLight.GetComponent<Light>();
        int level = gameVALUES.level;
        float inter = 50;
        Color color = Color.white;
        switch (level)
        {
            case 2:
                inter = 30;
                color = Color.blue;
                break;
            case 4:
                inter = 135;
                color = new Color(0.278f, 0.278f, 0.278f);
                break;
            case 5:
                color = Color.orange;
                break;
        }
        if(gameVALUES.mode == "catchOrCrack")
        {
            inter = 115f;
            color = Color.white;
        }
        fieldLight.transform.eulerAngles = new Vector3(inter, 45, 0);
        field.color = color;
    }
    void resetCamerasNLights()
    {
        foreach (GameObject c in cameras)
        {
            c.SetActive(false);
        }
        foreach (GameObject l in lights)
        {
            l.SetActive(false);
        }
    }
    /// <summary>
    /// index must fall within cameras; only the chosen camera stays active.
    /// </summary>
    void setCamera(int index)
    {
        foreach (GameObject c in cameras)
        {
            c.SetActive(false);
        }
        cameras[index].SetActive(true);
        mainCamera = cameras[index];
        mainCameraAnimator = mainCamera.GetComponent<Animator>();
    }
    #endregion
}
