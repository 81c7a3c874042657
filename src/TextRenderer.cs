/*
 * Builds text in the scene from prefab glyphs. Display rebuilds the glyph lookup from
 * fontCharacters and destroys the glyphs spawned by the last call. It then creates one child per
 * character from left to right, breaking lines at newlines or at a space once the length limit is
 * reached, and can centre each line. FontCharacter tags each prefab with the character it draws
 * and whether it belongs to the special set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontCharacter : MonoBehaviour{
	public char character;
	public bool special;
}

public class TextRenderer : MonoBehaviour {

	public enum TextAlignment{
		Left = 0,
		Center
	}
	[TextArea]
	public string text;
	public TextAlignment alignment;
	public int maxCharactersPerLine;
	public GameObject badCharacter;
	[Space()]

	public List<GameObject> fontCharacters;

	[Space()]
	public float spacePerCharacter = 1;
	public float spaceBetweenLines = 1;
	public char specialCharacter = '`';

	[Space()]
	public bool displayOnStart;

	private Dictionary<char, GameObject> _characters;
	private Dictionary<char, GameObject> _specialCharacters;

	private List< List<GameObject> > characterLines;

	// Use this for initialization
	void Start () {
		if (displayOnStart) {
			Display();
		}
	}

	public void Display(){

		// Glyphs from the previous call are destroyed so that repeated Display calls replace the
		// text instead of stacking on top of it.
		if (characterLines != null) {
			foreach (List<GameObject> line in characterLines){
				foreach (GameObject letter in line){
					Destroy (letter);
				}
			}
		}

		characterLines = new List<List<GameObject>> ();

		_characters = new Dictionary<char, GameObject> ();
		_specialCharacters = new Dictionary<char, GameObject> ();

		foreach( GameObject character in fontCharacters ){
			FontCharacter fontChar = character.GetComponent<FontCharacter>();
			if( !fontChar) {
				Debug.LogWarning ("This game object doesn't have a FontCharacter script and was expected to");
				continue;
			}
			if( fontChar.special ){
				// Dictionary.Add throws if the same character appears twice within one set.
				_specialCharacters.Add(fontChar.character, character);
			}
			else{
				_characters.Add(fontChar.character, character);
			}
		}

		// Because the text is lowercased, prefabs are only found by lowercase keys.
		text = text.ToLower ();
		Vector3 initialPosition = transform.position;
		Vector2 currentLocation = initialPosition;

		float scaledSpacePerCharacter = spacePerCharacter * transform.lossyScale.x;

		characterLines.Add (new List<GameObject>());

		for (int i = 0; i < text.Length; i++) {
			char c = text[i];

			// The marker itself is not drawn. The next character is looked up in the special set
			// instead, so the marker followed by 'h' places the special 'h' glyph.
			if( c == specialCharacter ){
				i++;
				c = text[i];

				characterLines.Last().Add( Instantiate (_specialCharacters[c], currentLocation, Quaternion.identity, transform) );
				currentLocation.x += scaledSpacePerCharacter ;
			}
			else if( c == '\n' ){
				currentLocation.x = initialPosition.x;
				currentLocation.y -= spaceBetweenLines;

				characterLines.Add (new List<GameObject>());

				continue;
			}
			else if( c == '\r'){
				continue;
			}
			else if( characterLines.Last().Count >= maxCharactersPerLine && maxCharactersPerLine > 0 && c == ' '){
				currentLocation.x = initialPosition.x;
				currentLocation.y -= spaceBetweenLines;
				
				characterLines.Add (new List<GameObject>());
			}
			else{
				// A character with no prefab is drawn with badCharacter.
				characterLines.Last().Add( Instantiate (_characters.ContainsKey(c) ? _characters[c] : badCharacter, currentLocation, Quaternion.identity, transform) );
				currentLocation.x += scaledSpacePerCharacter ;
			}
		}

		// if we've been asked to centre
		if (alignment == TextAlignment.Center) {

			foreach (List<GameObject> line in characterLines){

				// get half the width of all the characters
				float totalLength = line.Count * scaledSpacePerCharacter / 2f;

				// take off half a character, as we don't need space after the last character
				totalLength -= scaledSpacePerCharacter / 2f;

				//adjust for scale
				totalLength /= transform.lossyScale.x;

				//shift all of the letters to the left by that much
				foreach( GameObject character in line){
					// The offset was divided by lossyScale because the parent's scale multiplies
					// localPosition.
					character.transform.localPosition -= new Vector3( totalLength, 0f, 0f );
				}

			}
		}
	}

	public void Display (string text){

		this.text = text;
		Display ();
	}
}
