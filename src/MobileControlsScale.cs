using UnityEngine;

/// <summary>
/// Recalculate scale of control panels so we will have same control panel size
/// (real size in inches) for every screen size
/// </summary>
public class MobileControlsScale : MonoBehaviour {

    /// <summary>
    /// We use it if our platform isn't support Screen.dpi property
    /// </summary>
    private const int DEFAULT_DPI = 326;
    /// <summary>
    /// Panels will have this size (width) on display with resolution 960x640
    /// </summary>
    private const float DEFAULT_INCH_WIDTH = 3.49f;

    private const float BIG_SCREEN_THRESH = 6f;
    private const float BIG_SCREEN_SIZE_MULT = 1.4f;

    // This panels controled by this script
    public Transform[] panels;
    // Source scales of the panels, so every recalculation starts from them
    private Vector3[] defaultScales;

    void Awake() {
        RecalculateScale();
    }

    /// <summary>
    /// Captured once, so repeated recalculations scale from the original sizes instead of
    /// compounding earlier results.
    /// </summary>
    private void SetupDefaultScalesIfNull() {
        if (defaultScales == null) {
            defaultScales = new Vector3[panels.Length];
            for (int i = 0; i < panels.Length; i++) {
                defaultScales[i] = panels[i].localScale;
            }
        }
    }

    public void RecalculateScaleWithMul(float mul) {
        SetupDefaultScalesIfNull();
        // Calculate inches count on current screen size
        float dpi = (Screen.dpi == 0) ? DEFAULT_DPI : Screen.dpi;
        // For example, 960 px at 326 dpi is about 2.94 inches, which gives a coefficient of 3.49 /
        // 2.94 ≈ 1.19.
        float curScreenWidth = Screen.width / dpi;
        // Calculate scale coef to reflect control panels on screen properly
        float scaleCoef = DEFAULT_INCH_WIDTH / curScreenWidth;
        
        // Screens 6 inches or wider get panels 1.4 times larger than the fixed physical width
        // alone would give.
        scaleCoef = (curScreenWidth >= BIG_SCREEN_THRESH) ? scaleCoef * BIG_SCREEN_SIZE_MULT : scaleCoef;

        for (int i = 0; i < panels.Length; i++) {
            panels[i].localScale = defaultScales[i] * scaleCoef * mul;
        }
    }

    public void RecalculateScale() {
        // ApplicationController.instance must already exist when Awake runs, or this throws.
        RecalculateScaleWithMul(ApplicationController.instance.ControlsScale);
    }
}
