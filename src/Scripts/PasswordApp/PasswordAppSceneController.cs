/*
 * On Start, marks the password app active and parses its JSON. It maps PasswordType, in three
 * casings each, to a PasswordTypes value; a string matching none leaves Type unchanged. For colour
 * passwords it converts ColorPassword into UnLockColorTypeList before initialising the canvas.
 */
using UnityEngine;
using Solleren;

public class PasswordAppSceneController : BaseSceneControllerBehaviour<PasswordAppSceneController> {

    // Static Field
    public static bool IsSceneActive = false;
    public static PasswordAppClass PasswordAppData;

    void Start()
    {
        PasswordAppSceneController.Instance.Init ();
    }
		
	void Init()
	{
		IsSceneActive = true;

		string jsonData = LoadManager.Instance.OnGetJson (JsonType.PASSWORD);
		PasswordAppData = JsonUtility.FromJson<PasswordAppClass> (jsonData);

		switch (PasswordAppData.PasswordType) {
			case "Color":
			case "color":
			case "COLOR":
				PasswordAppData.Type = PasswordTypes.COLOR;
				// Fixed at four slots: a longer ColorPassword throws IndexOutOfRangeException, and
				// a shorter one leaves the remaining slots at the default ColorType.
				PasswordAppData.UnLockColorTypeList = new ColorType[4];
				for (int i = 0; i < PasswordAppData.ColorPassword.Length; i++) {
					PasswordAppData.UnLockColorTypeList [i] = Utility.ToColorType (PasswordAppData.ColorPassword[i]);
				}
				break;
			case "Text":
			case "text":
			case "TEXT":
				PasswordAppData.Type = PasswordTypes.TEXT;
				break;
		}
        PasswordAppCanvasController.Instance.OnInit();
	}
}
