/*
 * Bakes the projector's decal into the textures of renderers under Obj. For each renderer that is
 * not tagged "Noga" and whose bounds meet the frustum of an orthographic camera sized like the
 * projector, it moves the renderer to a layer of its own and lets the projector hit only that
 * layer. It then renders the result through a second camera into a new RenderTexture and makes
 * that the renderer's main texture. Start must build both cameras first, and the object destroys
 * itself at the end of its first Update.
 */
using UnityEngine;

public class CreateDec : MonoBehaviour {

	public Texture Decal;
	private Projector projector;

	bool press = false;
	bool hold = false;

	private Camera newcam;

	private RenderTexture RT;

	public GameObject Obj;
	private Texture2D BaseTex;

	public Texture2D Empty;

	public int Mask;

	/// <summary>
	/// Starting at -30 makes the Time.time &gt; time+5 check pass on the first Update.
	/// </summary>
	float time = -30f;

	private Plane[] planes;
	private int layers;
	
	private GameObject RenderCam;
	private Camera REN;


	void Start ()
	{
		projector = GetComponent<Projector>();

		newcam = gameObject.AddComponent<Camera>();
		newcam.orthographic = true;
		newcam.orthographicSize = projector.orthographicSize;
		newcam.enabled = false;

		RenderCam = new GameObject();
		REN = RenderCam.AddComponent<Camera>();
		RenderCam.transform.position = transform.position;
		RenderCam.transform.rotation = transform.rotation;
		RenderCam.transform.parent = transform;
		// Moving back 5 units along its forward puts the render camera behind the projector,
		// looking the same way.
		RenderCam.transform.Translate(-RenderCam.transform.forward*5, Space.World);
		REN.aspect = 1;
		REN.enabled = false;
	}

	void Update ()
	{
		if(Time.time>time+5 || press)
		{
			planes = GeometryUtility.CalculateFrustumPlanes(newcam); //Пирамида проектора

			// Layers is decremented before use, so matched renderers take 31, then 30, and so on.
			layers = 32;
			projector.gameObject.layer = 31;
			foreach(Renderer Ren in Obj.GetComponentsInChildren<Renderer>())
			{
				if(GeometryUtility.TestPlanesAABB(planes, Ren.bounds) && Ren.tag != "Noga")
				{
					// The original layer is kept so it can be restored once this renderer has been
					// drawn.
					int b = Ren.gameObject.layer;
					layers--;
					Ren.gameObject.layer = layers;

					Material mater = Ren.material;

					RT = new RenderTexture(mater.mainTexture.width, mater.mainTexture.width, 24, RenderTextureFormat.Default);
					RT.name = "RENDEC";
					projector.material.mainTexture = mater.mainTexture;
					projector.material.SetTexture("_Dec", Decal);
					projector.material.SetTexture("_Dec2", Empty);

					REN.enabled = true;
					projector.enabled = true;
					// Ignoring every layer but this one keeps the decal off all other renderers.
					projector.ignoreLayers = ~(1 << layers);
					REN.cullingMask = (1 << 31) | (1 << layers);
					REN.targetTexture = RT;
					REN.Render();
					mater.mainTexture = RT;

					Ren.gameObject.layer = b;
					REN.enabled = false;

				}
			}
			time = Time.time;
		}
		projector.enabled = false;
		Destroy(gameObject);
	}

}
