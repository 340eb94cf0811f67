/*
 * On every frame where Quality_Control.GraphLevel is below 3, this object is queued for
 * destruction and the _FakeReflect texture on its shared material is replaced.
 */
using UnityEngine;
public class PartQual : MonoBehaviour
{
	public Texture2D TTT;
	public Texture2D eTTT;
	protected void Start()
	{
	}
	protected void Update()
	{
		if (Quality_Control.GraphLevel < 3)
		{
			// Destroy takes effect at the end of the frame, so the texture swap below still runs.
			// It uses TTT when a MirrorReflection component is present and eTTT when it is not.
			Object.Destroy(base.gameObject);
			if (base.GetComponent<MirrorReflection>())
			{
				base.renderer.sharedMaterial.SetTexture("_FakeReflect", this.TTT);
			}
			else
			{
				base.renderer.sharedMaterial.SetTexture("_FakeReflect", this.eTTT);
			}
		}
	}
}
