/*
 * Drives a camera's reflection cubemap and turns image-effect groups on or off to match the
 * quality level. Start renders the full cubemap once and records which effect groups are
 * non-empty. On mobile platforms the high group is marked empty, so it is never switched on there.
 * In LateUpdate, when reflection is on, part of the cubemap is re-rendered every frecuencia frames
 * and handed to each listed material as "_Cube". The effect groups are only reapplied on frames
 * where the quality level differs from the last one seen.
 */
using UnityEngine;

public class camara : MonoBehaviour
{
    /// <summary>
    /// A 256x256 cubemap owned by this component and released in OnDestroy.
    /// </summary>
    private RenderTexture rt;

    /// <summary>
    /// When set, LateUpdate keeps refreshing the cubemap and pushing it into
    /// materialesConReflexion.
    /// </summary>
    public bool reflexion;
    public Material[] materialesConReflexion;

    /// <summary>
    /// Effect groups for high, mid and low quality; a group is only touched when its has* flag is
    /// true.
    /// </summary>
    public MonoBehaviour[] efectosHI;
    public MonoBehaviour[] efectosMID;
    public MonoBehaviour[] efectosLOW;

    bool fxhi, fxmid, fxlow;

    /// <summary>
    /// Cached in Start, so resizing the arrays later has no effect on which groups get toggled.
    /// </summary>
    bool hasfxhi, hasfxmid, hasfxlow;
    Camera cam;

    /// <summary>
    /// Counts frames between cubemap refreshes and returns to zero after each refresh.
    /// </summary>
    int delay;

    /// <summary>
    /// Refresh period in frames: 2 refreshes on every second frame. A value of zero or less is
    /// never equalled by the counter, which starts at 1, so no refresh happens.
    /// </summary>
    public int frecuencia = 2;
    /// <summary>
    /// -1 never matches a real quality level, so the first LateUpdate always applies a tier.
    /// </summary>
    int oldquality = -1;

    // Use this for initialization
    void Start()
    {
        cam = GetComponent<Camera>();
        rt = new RenderTexture(256, 256, 16);
        rt.isCubemap = true;
        // Fills all six faces once, so the faces left out of the masked refreshes still hold an
        // image.
        cam.RenderToCubemap(rt);
        hasfxhi = efectosHI.Length > 0;
        hasfxmid = efectosMID.Length > 0;
        hasfxlow = efectosLOW.Length > 0;
        // Mobile players never enable the high effects, whatever the quality level.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
        {
            hasfxhi = false;
        }
    }

    void OnDestroy()
    {
        // A RenderTexture is not freed along with the component, so it is destroyed here.
        Destroy(rt);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (reflexion)
        {
            delay++;
            if (delay == frecuencia)
            {
                delay = 0;
                // The second argument is a face mask, so each refresh only re-renders the faces
                // whose bits are set in it.
                cam.RenderToCubemap(rt, 49);
                for (int i = 0; i < materialesConReflexion.Length; i++)
                {
                    materialesConReflexion[i].SetTexture("_Cube", rt);
                }
            }
        }

        // Applying tiers only on change lets other code toggle single effects between quality
        // changes without being overridden every frame.
        if (oldquality != QualitySettings.GetQualityLevel())
        {
            oldquality = QualitySettings.GetQualityLevel();
            // Level 5 and above enables all three groups.
            if (QualitySettings.GetQualityLevel() >= 5)
            {
                if (hasfxhi)
                {
                    foreach (MonoBehaviour eff in efectosHI)
                    {
                        eff.enabled = true;
                    }
                }
                if (hasfxmid)
                {
                    foreach (MonoBehaviour eff in efectosMID)
                    {
                        eff.enabled = true;
                    }
                }
                if (hasfxlow)
                {
                    foreach (MonoBehaviour eff in efectosLOW)
                    {
                        eff.enabled = true;
                    }
                }
                fxhi = true;
                fxmid = true;
                fxlow = true;
            }
            else if (QualitySettings.GetQualityLevel() >= 2)
            {
                // Levels 2 to 4: high off, mid and low on.
                if (hasfxhi)
                {
                    foreach (MonoBehaviour eff in efectosHI)
                    {
                        eff.enabled = false;
                    }
                }
                if (hasfxmid)
                {
                    foreach (MonoBehaviour eff in efectosMID)
                    {
                        eff.enabled = true;
                    }
                }
                if (hasfxlow)
                {
                    foreach (MonoBehaviour eff in efectosLOW)
                    {
                        eff.enabled = true;
                    }
                }
                fxmid = true;
                fxlow = true;
                fxhi = false;
            }
            else if (QualitySettings.GetQualityLevel() >= 1)
            {
                // Level 1: only the low group stays on.
                if (hasfxhi)
                {
                    foreach (MonoBehaviour eff in efectosHI)
                    {
                        eff.enabled = false;
                    }
                }
                if (hasfxmid)
                {
                    foreach (MonoBehaviour eff in efectosMID)
                    {
                        eff.enabled = false;
                    }
                }
                if (hasfxlow)
                {
                    foreach (MonoBehaviour eff in efectosLOW)
                    {
                        eff.enabled = true;
                    }
                }
                fxmid = false;
                fxhi = false;
                fxlow = true;
            }
            else
            {
                // Level 0 (or anything lower) disables every group.
                if (hasfxhi)
                {
                    foreach (MonoBehaviour eff in efectosHI)
                    {
                        eff.enabled = false;
                    }
                }
                if (hasfxmid)
                {
                    foreach (MonoBehaviour eff in efectosMID)
                    {
                        eff.enabled = false;
                    }
                }
                if (hasfxlow)
                {
                    foreach (MonoBehaviour eff in efectosLOW)
                    {
                        eff.enabled = false;
                    }
                }
                fxmid = false;
                fxhi = false;
                fxlow = false;
            }
        }
    }
}
