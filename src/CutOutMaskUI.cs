using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image whose custom material draws only where the stencil test is NotEqual, so it shows outside the
/// stencil area and the mask cuts a hole in it.
/// </summary>
public class CutOutMaskUI : Image
{
    private Material cutOutMaterial;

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
                // One copy is built on first access and kept, so the shared material keeps its
                // own stencil setting.
                if (cutOutMaterial == null)
                {
                    cutOutMaterial = new Material(this.material);
                    cutOutMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
                }
                return cutOutMaterial;
            }

        }
    }
}
