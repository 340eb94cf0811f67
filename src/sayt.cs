/*
 * Shows a downloaded picture on this object's material, using the stand texture if the download
 * reports an error. When the pointer enters the object, a text file is downloaded and its contents
 * opened as a link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sayt : MonoBehaviour
{
	public Texture stand;

    private string url = "http://news.example/UF/news1.png";
	private string url2 = "http://news.example/UF/news1.txt";
	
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
			// The trimmed text is opened only if it parses as an absolute http or https URI;
			// anything else is ignored.
			if (System.Uri.TryCreate(link, System.UriKind.Absolute, out target)
				&& (target.Scheme == System.Uri.UriSchemeHttp || target.Scheme == System.Uri.UriSchemeHttps))
			{
				Application.OpenURL(target.AbsoluteUri);
			}

		}
	}
}
