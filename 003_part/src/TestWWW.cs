using UnityEngine;
using System.Collections;

public class TestWWW : MonoBehaviour
{
	protected AssetBundle bundle;
	protected GameObject prefab;
	
	protected GameObject ch;
	
	protected int loadTime;
	protected bool loadFinished;
	
	public void Start ()
	{
		
	}
	
	public IEnumerator StartLoad()
	{
		// Start a download of the given URL
		string path = "file://" + Application.dataPath + "/CharacterBundle/No" + 1+ ".unity3d";
		Debug.Log(path);
		var reswww = new WWW (path);

		// Wait for download to complete
		yield return reswww;
		// Set before the bundle is read; a failed read leaves no bundle for the other buttons.
		loadFinished = true;
		bundle = reswww.assetBundle;
		if(bundle) prefab = bundle.Load("No1") as GameObject;
		Debug.Log("Load success!" + bundle);
	}
	
	public void Update()
	{
		// Counts frames, not seconds, until the load ends.
		if(!loadFinished)
			loadTime++;
	}
	
	public string GetiPhoneDocumentsPath() 
	{ 
		// Removes the last five characters of the data path before looking for the Documents
		// folder beside it.
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5); 
		path = path.Substring(0, path.LastIndexOf("/")); 
		return path + "/Documents"; 
	} 
	
	public void OnGUI()
	{
		if(GUI.Button(new Rect(10, 10, 100, 40), "LoadBundle"))
		{
			StartCoroutine(StartLoad());
		}
		
		if(GUI.Button(new Rect(10, 60, 100, 40), "UnloadBundle"))
		{
			if(loadFinished && bundle)
			{
				// Unload(false) keeps objects already made from the bundle, so a created character
				// stays in the scene.
				bundle.Unload(false);
				loadFinished = false;
			}
		}
		
		if(GUI.Button(new Rect(10, 110, 100, 40), "DestroyPrefab"))
		{
			Destroy(prefab);
		}
		
		if(GUI.Button(new Rect(10, 160, 100, 40), "CreateCharacter"))
		{
			CreateCharacter();
		}
		
		if(GUI.Button(new Rect(10, 210, 100, 40), "DestroyCharacter"))
		{
			Destroy(ch);
		}
	}
	
	public void CreateCharacter()
	{
		// Needs a loaded bundle with a main asset, so it does nothing before LoadBundle.
		if(bundle && bundle.mainAsset) ch = Instantiate(bundle.mainAsset) as GameObject;
	}
}
