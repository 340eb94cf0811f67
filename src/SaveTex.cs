/*
 * On start, encodes TT as a JPG and writes it to persiki/Meshes under the data path, named Prefix
 * followed by Name.
 */
using UnityEngine;
public class SaveTex : MonoBehaviour
{
	public Texture2D TT;
	public string Prefix;
	public string Name;
	protected void Start()
	{
		System.IO.File.WriteAllBytes(Application.dataPath + "/persiki/Meshes/" + this.Prefix + this.Name + ".jpg", this.TT.EncodeToJPG());
	}
	protected void Update()
	{
	}
}
