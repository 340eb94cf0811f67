/*
 * Drives a persistent full-screen GUITexture fade overlay. Its colour and flags are static, so any
 * script can step a fade through the static methods, while Update applies col each frame. Each
 * call moves alpha one Lerp step toward its target, so callers must call again every frame until
 * it arrives. When the loaded level changes, Update restores "menuitem" alpha and fades the
 * overlay out. Loading is true whenever the overlay alpha captured by Update is 0.1 or less.
 */
using UnityEngine;

public class DisplayEF : MonoBehaviour {

	Rect pos;

	private static Color col;
	private static float alf;
	private static float Transparent;
	private static float persalf;
	private static float VSalf;
	private static bool turnon;
	private int loadedlev;

	public static bool Loading;

	public Texture2D black;
	public Texture2D white;

	private static bool anotheColor = false;

	private GUITexture guitex;
 	
	void Start () 
	{
		col = new Color(1f, 1f, 1f, 1f);
		guitex = guiTexture;
		DontDestroyOnLoad(this);
		pos = new Rect(Screen.width/2, Screen.height/2, Screen.width*2, Screen.height*2);
	}
	
	void Update ()
	{
		pos = new Rect(Screen.width/2, Screen.height/2, Screen.width*2, Screen.height*2); //Позиция затемнения

		guitex.pixelInset = pos; //Применяем позицию

		guitex.color = col; //Применяем цвет
		// Transparent holds this frame's starting alpha, which Zatemnenie() and Loading read.
		Transparent = col.a; //Взять цвет

		if(Application.loadedLevel != loadedlev)
		{
			GameObject[] go = GameObject.FindGameObjectsWithTag("menuitem"); //Возвращаем видимость элементов картинок в главном меню
			foreach(GameObject obj in go)
			{
				GUITexture item = obj.guiTexture;
				 	item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
			}

			// With fixedDeltaTime 0.02 the factor is 0.06, so alpha goes 1, 0.94, 0.88 and so on,
			// approaching zero without reaching it.
			col.a = Mathf.Lerp(col.a, 0f, Time.fixedDeltaTime*3); //Убираем
		
			// The snap at 0.05 ends the fade and records the new level, so this block stops
			// running.
			if(col.a <= 0.05f)
			{
				col.a = 0f;
				guitex.enabled = false; 
				loadedlev = Application.loadedLevel;
			}
			// Clearing turnon during the fade-out keeps the overlay from being re-enabled below
			// until a later Zatemnenie call sets it again.
			turnon = false;
		}
		
		if(turnon)
		guitex.enabled = true;

		if(Transparent > 0.1f)
		Loading = false;
		else
		Loading = true;

		if(anotheColor) //Если другой цвет
		guitex.texture = white; //то белый
		else 
		guitex.texture = black; //Либо черный

	}
	
	//Регулировка затемнения	
	public static void Zatemnenie(float time, bool menuitems, bool quickly) 
	{
		// With menuitems set, tagged items fade first, and darkening starts only once alf (the
		// alpha of the last item visited) is 0.1 or less. If none are found, alf keeps its old
		// value, which is 0 at start. Quickly skips both steps and sets the overlay fully opaque.
		// With time 1 and fixedDeltaTime 0.02, the overlay moves 4% of the way to 1 per call.
		anotheColor = false;

		if(!turnon)
		turnon = true; //Включить при вызове функции

		if(menuitems && !quickly) //Является ли это затемнением картинок в меню
		{
			GameObject[] go = GameObject.FindGameObjectsWithTag("menuitem"); //Ищим все объекты с таким тегом
			foreach(GameObject obj in go)
			{
				obj.guiTexture.color = new Color(obj.guiTexture.color.r, obj.guiTexture.color.g, obj.guiTexture.color.b, Mathf.Lerp(obj.guiTexture.color.a, 0f, Time.fixedDeltaTime*5f*time));
				alf = obj.guiTexture.color.a;
			}
		}
			if((!menuitems || alf <= 0.1f) && !quickly) //Можно начинать затемнение
			col.a = Mathf.Lerp(col.a, 1f, Time.fixedDeltaTime*2*time);
			else if(quickly)
			col.a = 1f;
	}
	
	public static void Zatemnenie(float time, bool menuitems, bool quickly, bool WHITE) 
	{
		// Same steps as the overload above, but WHITE makes Update draw the white texture instead
		// of the black one.
		anotheColor = WHITE;

		if(!turnon)
		turnon = true; //Включить при вызове функции

		if(menuitems && !quickly) //Является ли это затемнением картинок в меню
		{
			GameObject[] go = GameObject.FindGameObjectsWithTag("menuitem"); //Ищим все объекты с таким тегом
			foreach(GameObject obj in go)
			{
				obj.guiTexture.color = new Color(obj.guiTexture.color.r, obj.guiTexture.color.g, obj.guiTexture.color.b, Mathf.Lerp(obj.guiTexture.color.a, 0f, Time.fixedDeltaTime*5f*time));
				alf = obj.guiTexture.color.a;
			}
		}
			if((!menuitems || alf <= 0.1f) && !quickly) //Можно начинать затемнение
			col.a = Mathf.Lerp(col.a, 1f, Time.fixedDeltaTime*2*time);
			else if(quickly)
			col.a = 1f;
	}

	public static float Zatemnenie() //Получить прозрачность
	{
		// Returns the alpha captured at the last Update, not the value changed since by the fade
		// calls.
		return Transparent;
	}
	
	public static float Zatemnenie(string Tag, float time) 
	{
		// Returns the alpha of the last tagged object faded, or 0 when none carry the tag.
		float i = 0; //Сюда записать прозрачность

		GameObject[] go = GameObject.FindGameObjectsWithTag(Tag);

		foreach(GameObject obj in go)
		{
			obj.guiTexture.color = new Color(obj.guiTexture.color.r, obj.guiTexture.color.g, obj.guiTexture.color.b, Mathf.Lerp(obj.guiTexture.color.a, 0f, Time.fixedDeltaTime*5f*time));
			i = obj.guiTexture.color.a;
		}

		return i;
	}

	public static float Poyavlenie(string Tag, float time) 
	{
		float i = 0; //Сюда записать прозрачность

		GameObject[] go = GameObject.FindGameObjectsWithTag(Tag);

		foreach(GameObject obj in go)
		{
			obj.guiTexture.color = new Color(obj.guiTexture.color.r, obj.guiTexture.color.g, obj.guiTexture.color.b, Mathf.Lerp(obj.guiTexture.color.a, 1f, Time.fixedDeltaTime*5f*time));
			i = obj.guiTexture.color.a;
		}

		return i;
	}

	public static float Poyavlenie(float time) 
	{
			// Only the alpha changes here; unlike Update, it leaves guitex.enabled and turnon
			// alone.
			col.a = Mathf.Lerp(col.a, 0f, Time.fixedDeltaTime*2f*time); //Убираем

		return col.a;
	}

	public static float Udalenie(string Tag, float time) 
	{
			// Each object is destroyed once its alpha drops below 0.01; the returned value is the
			// last object's alpha.
			float i = 0;

		GameObject[] go = GameObject.FindGameObjectsWithTag(Tag); //Убираем

		foreach(GameObject obj in go)
		{
			obj.guiTexture.color = new Color(obj.guiTexture.color.r, obj.guiTexture.color.g, obj.guiTexture.color.b, Mathf.Lerp(obj.guiTexture.color.a, 0f, Time.fixedDeltaTime*5f*time));
			i = obj.guiTexture.color.a;

			if(i<0.01f)
				Destroy(obj);
		}
			return i;
	}
}
