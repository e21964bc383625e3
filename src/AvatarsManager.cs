using UnityEngine;
using System.IO;

public class AvatarsManager : MonoBehaviour {

	//carica l'avatar salvato in persistentDataPath, null se non c'e'
	public Texture2D LoadTexturefromFile(string fileName, int size) {
		string file = Path.Combine(Application.persistentDataPath, fileName);
		if(!File.Exists(file)) {
			return null;
		}
		Texture2D texture = new Texture2D(size, size);
		texture.LoadImage(File.ReadAllBytes(file));
		return texture;
	}
}
