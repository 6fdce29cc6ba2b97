using UnityEngine;

public class UIUtil{

	public enum NumberAlignment { Left, Middle, Right };

	/// <summary>
	/// Walks from the last character and adds a comma after every third one, except at the start or
	/// before a '+'. Examples: "1234567" gives "1,234,567", "+1000" gives "+1,000", and "+100"
	/// stays "+100".
	/// </summary>
	private static
		string addCommaToString(string source)
	{
		string reversed = string.Empty;
		int cnt = source.Length - 1;
		int digitsInGroup = 0;
		while(cnt>=0)
		{
			digitsInGroup++;
			reversed += source[cnt];
			
			if(digitsInGroup == 3)
			{
				digitsInGroup = 0;
				if(cnt-1>=0){
					if( source[cnt-1]!='+')
						reversed += ',';
				}
			}
			cnt--;
		}
		string result = string.Empty;
		for(int i=reversed.Length - 1;i>=0;i--)
		{
			result += reversed[i];
		}
		return result;
	}

	/// <summary>
	/// Gets the index pixel inset.
	/// </summary>
	/// <returns>The index pixel inset.</returns>
	/// <param name="start">Start.</param>
	/// <param name="index">Index.</param>
	/// <param name="space">Space.</param>
	private static Rect getIndexPixelInset(Rect start, int index, float space)
	{
		// Shifts x by index × (width + space). For example, width 20, space 2 and index 3 add 66.
		// A negative index shifts left.
		start.x += start.width * index + (space*index);
		return start;
	}

	/// <summary>
	/// Gets the scaled pixel inset.
	/// </summary>
	/// <returns>The scaled pixel inset.</returns>
	/// <param name="pixelInset">Pixel inset.</param>
	private static Rect getScaledPixelInset(Rect pixelInset, Vector2 globalScale)
	{
		pixelInset.x *= globalScale.x;
		pixelInset.y *= globalScale.y;
		pixelInset.width *= globalScale.x;
		pixelInset.height *= globalScale.y;
		
		return pixelInset;
	}
	
	/// <summary>
	/// Nums the convert to texture show.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="num">Number.</param>
	/// <param name="textures">Textures.</param>
	/// <param name="startPixelInset">Start pixel inset.</param>
	/// <param name="spaceSize">Space size.</param>
	/// <param name="align">Align.</param>
	/// <param name="z_layer">Z layer.</param>
	public static void numConvertToTextureShow(GameObject parent, 
	                                           int num, Texture[] textures,
	                                           Rect startPixelInset, float spaceSize, Vector2 globalScale,
	                                           bool isAddComma, NumberAlignment align, 
	                                           int z_layer)
	{

		string strNum = num.ToString();
		numConvertToTextureShow(parent, strNum, textures,
		                        startPixelInset, spaceSize, globalScale,
		                        isAddComma, align,
		                        z_layer);

	}

	/// <summary>
	/// Nums the convert to texture show.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="strNum">Number.</param>
	/// <param name="textures">Textures.</param>
	/// <param name="startPixelInset">Start pixel inset.</param>
	/// <param name="spaceSize">Space size.</param>
	/// <param name="align">Align.</param>
	/// <param name="z_layer">Z layer.</param>
	public static void numConvertToTextureShow(GameObject parent, 
	                                           string strNum, Texture[] textures,
	                                           Rect startPixelInset, float spaceSize, Vector2 globalScale,
	                                           bool isAddComma, NumberAlignment align, 
	                                           int z_layer)
	{

		if(isAddComma)
			strNum = addCommaToString(strNum);
		int next = 0;



		// Sets the slot of the first character relative to startPixelInset. Right puts the last
		// character at slot 0: 4 characters use slots −3..0. Middle with 5 characters uses slots
		// −2..2.
		if (align == NumberAlignment.Left)
			next = 0;
		else if (align == NumberAlignment.Middle)
			next = - strNum.Length /2 ;
		else
			next = 1 - strNum.Length;
		Rect tmpPixelInset = startPixelInset;
		for (int i = 0; i < strNum.Length; i++)
		{
			tmpPixelInset = getIndexPixelInset(startPixelInset, i + next, spaceSize);
			// Each call adds new children under parent, and objects from earlier calls stay there.
			GameObject num_obj = new GameObject("num" + strNum[i].ToString ());
			
			num_obj.transform.parent = parent.transform;
			num_obj.AddComponent<GUITexture>();
			// Texture slots: 0–9 are digits, 10 is ',', 11 is '/', and 12 is '+'. Any other
			// character makes int.Parse throw.
			if(strNum[i]==',')
				num_obj.GetComponent<GUITexture>().texture = textures[10];
			else if(strNum[i]=='/')
				num_obj.GetComponent<GUITexture>().texture = textures[11];
			else if(strNum[i]=='+')
				num_obj.GetComponent<GUITexture>().texture = textures[12];
			else
				num_obj.GetComponent<GUITexture>().texture = textures[int.Parse(strNum[i].ToString())];
			num_obj.transform.localPosition = new Vector3(0, 0, z_layer);
			// Zero x/y scale leaves the on-screen size to pixelInset alone.
			num_obj.transform.localScale = new Vector3(0, 0, 1);
			
			tmpPixelInset = getScaledPixelInset(tmpPixelInset,globalScale);
			
			num_obj.GetComponent<GUITexture>().pixelInset = tmpPixelInset;


		}

	}
}
