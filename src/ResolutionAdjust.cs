/*
 * Scales an object laid out for 480x320 to the current screen, using flags that choose positions,
 * local scale, sprite size or GUITexture inset. ResScale runs at Start unless StartOff is set, in
 * which case another caller has to invoke it. It multiplies the current values, so each call
 * compounds on the last. On iPad resolution with iPadMode set, a separate branch replaces the
 * normal adjustments, and an optional y squish follows either branch.
 */
using UnityEngine;

public class ResolutionAdjust : MonoBehaviour
{
    public bool iPadScaleYSquish;
    public bool iPadMode;
    public Vector3 iPadOffset = Vector3.zero;
    public bool AdjustPosition;
    public bool AdjustScale;
    public bool AdjustLocalPosition;
    public bool AdjustSpriteSize;
    public bool GuiTextureScale;

    public bool StartOff;

    public bool KeepAspect = true;

    Interface Ginterface;
    Transform thisTransform;

    public float ipadyratio = 1;

    
    void Start()
    {

        if (!StartOff)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Start scale");
            ResScale();
        }
    }

    //due to sprites duplicating materials a hot swap must be performed on the sprites
    public void ResScale()
    {
        if(Debug.isDebugBuild)
            Debug.Log(gameObject.name + "rescale");

        GameObject GCI = GameObject.FindWithTag("Interface");
        Ginterface = (Interface)GCI.GetComponent(typeof(Interface));

        thisTransform = gameObject.transform;

        // The factors are taken against 480x320, so 1024x768 gives 2.133 and 2.4. With KeepAspect,
        // both become the smaller, 2.133, and objects keep their proportions.
        float xscale = Screen.width / 480.0f;
        float yscale = Screen.height / 320.0f;

        if (KeepAspect)
		{
			if(xscale < yscale)
				yscale = xscale;
			else
				xscale = yscale;
		}


        if (GuiTextureScale)
        {
            // The inset is scaled before the iPad test, so it is adjusted on every device.
            GUITexture Gtext = (GUITexture)gameObject.GetComponent(typeof(GUITexture));

            Rect rect = Gtext.pixelInset;
            rect.x *= xscale; rect.y *= yscale;
            rect.width *= xscale; rect.height *= yscale;
            Gtext.pixelInset = rect;
        }

        //ipad
        if (iPadMode && Ginterface.ScreenResolution == Interface._ScreenResolution.iPad)
        {
            // Reached only when iPadMode is set and the interface reports iPad resolution. Here
            // only the world position is scaled, then shifted by iPadOffset, and the other Adjust
            // flags are ignored.
            if (AdjustPosition)
            {
                Vector3 newpos = thisTransform.position;

                newpos.x *= xscale;
                newpos.y *= yscale;

                newpos += iPadOffset;
                thisTransform.position = newpos;
            }
        }
        else
        {
            //normal
            if (AdjustLocalPosition)
            {

                Vector3 newpos = thisTransform.localPosition;

                newpos.x *= xscale;
                newpos.y *= yscale;
                thisTransform.localPosition = newpos;
            }
            if (AdjustPosition)
            {
                Vector3 newpos = thisTransform.position;

                newpos.x *= xscale;
                newpos.y *= yscale;
                thisTransform.position = newpos;
            }
            if (AdjustScale)
            {
                Vector3 newpos = thisTransform.localScale;

                newpos.x *= xscale;
                newpos.y *= yscale;
                thisTransform.localScale = newpos;

            }
            if (AdjustSpriteSize)
            {
                PackedSprite Sprite = (PackedSprite)gameObject.GetComponent(typeof(PackedSprite));
                // The new size is built from the sprite's current width and height, so it scales
                // the same way as the positions.
                Sprite.SetSize(Sprite.width * xscale, Sprite.height * yscale);
            }
        }

        // Multiplies only the y of localScale after every other adjustment; a ratio of 0.75 turns
        // a y scale of 2 into 1.5.
        if (iPadScaleYSquish && Ginterface.ScreenResolution == Interface._ScreenResolution.iPad)
        {
            //change scale to smush circle into an ellipse
            Vector3 newposy = thisTransform.localScale;

            newposy.y *= ipadyratio;
            thisTransform.localScale = newposy;
        }
            
            
    }
    void Update()
    {
    }
}
