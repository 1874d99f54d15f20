using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image whose custom material draws only where the stencil test is Equal, so it shows inside the
/// stencil area.
/// </summary>
public class CutOutMaskUI : Image
{
    public override Material materialForRendering
    {
        get
        {
            if (material == null)
            {
                return base.materialForRendering;
            }
            else
            {
                // A fresh copy is built on every access so the shared material keeps its own
                // stencil setting.
                Material material = new Material(this.material);
                material.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.Equal);
                return material;
            }

        }
    }
}
