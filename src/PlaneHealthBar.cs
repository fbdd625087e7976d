/*
 * Shrinks a bar in step with plane.Energy clamped to 0..1 and shifts its colour from green toward
 * red. It switches the back sprite's animation below 20 percent and destroys this object when
 * energy reaches zero.
 */
using UnityEngine;

public class PlaneHealthBar : MonoBehaviour
{
    public int CenterWidth = 196;
    public int CenterHeight = 4;
    public PackedSprite BarCentre;
    public PackedSprite BarBack;
    public AircraftAI plane;

    // dont forget to set these references!

    private GameController GC;

    void Start()
    {
        GC = GameController.instance;
    }

    void Update()
    {
        float healthFactor = Mathf.Clamp01(plane.Energy);

        BarCentre.SetSize(CenterWidth * healthFactor, CenterHeight);
        // At health 0.5, a 196-wide bar becomes 98 wide and is offset by -49, so its left end
        // stays where the full bar's was.
        BarCentre.SetOffset(new Vector3(-(CenterWidth / 2) * (1 - healthFactor), 0, 0));
        // Doubling the factor keeps the bar fully green at half health and above.
        BarCentre.SetColor((Color.Lerp(Color.red, Color.green, healthFactor * 2)));

        if (healthFactor < 0.2f)
            BarBack.DoAnim(1);
        else
            BarBack.DoAnim(0);

        if (healthFactor <= 0)
            Destroy(gameObject);
    }
}
