/*
 * Puts a downloaded picture on this object's material, with the stand texture as fallback on
 * error. Pointer entry downloads a text file and opens its contents as a link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sayt2 : MonoBehaviour
{
	public Texture stand;

    private string url = "http://news.example/UF/news2.png";
	private string url2 = "http://news.example/UF/news2.txt";
    IEnumerator Start()
    {
        // Start a download of the given URL
        WWW www = new WWW(url);


        // Wait for download to complete
        yield return www;

        // assign texture
        renderer.material.mainTexture = www.texture;
		
		if (www.error != null)
			{
				renderer.material.mainTexture = stand;
			}
    }
	


	IEnumerator OnMouseEnter() {

	WWW www = new WWW(url2);
    yield return www;
	
	if (www.error == null)
		{
			string link = www.text.Trim();
			System.Uri target;
			// Only an absolute http or https URI is opened; any other downloaded text does
			// nothing.
			if (System.Uri.TryCreate(link, System.UriKind.Absolute, out target)
				&& (target.Scheme == System.Uri.UriSchemeHttp || target.Scheme == System.Uri.UriSchemeHttps))
			{
				Application.OpenURL(target.AbsoluteUri);
			}

		}
	}
}
