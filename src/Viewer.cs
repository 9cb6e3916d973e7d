/*
 * Runs a vehicle showroom where one entry of objects is shown at a time and Next and Previous
 * cycle through them. Body and rim color indices are saved in PlayerPrefs under car and rim and
 * written to materials picked by substring matches on the active object's name. Trucks are
 * recolored at once, while other vehicles get a target color that Update blends toward each frame.
 * Level buttons call openLevel and then selectedTypeOflevel, which set static values on
 * EVP.VehicleManager and LoadLevel before loading scene 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Viewer : MonoBehaviour {

	public GameObject[] objects;
	/// <summary>
	/// Next and Previous wrap this index so it stays between 0 and objects.Length - 1.
	/// </summary>
	private int activeObjectIdx = 0;
	public float cameraDistance = 15f;
	public float turnAnglePerSecond = 90f;
	public Vector3 cameraOffset = new Vector3(0f, 1f, 0f);
	/// <summary>
	/// GetMaterialForCar reads up to index 5, so this needs six entries; the Truck branch also
	/// writes entries 3 and 4, which the Sport_8 and Motor2 lookups share.
	/// </summary>
	public Material [] car_materials;
	public Material [] car_rims_materials;
	GameObject activeObject;
	Quaternion originalRotation;
	float size;
	public Light lightSpot;
	
	int totalVertexCount;
	int totalTriangles;
	int lodCount, meshCount;
	public GameObject colorChassis,colorWheels;
	public Text colorChassisText,colorWheelsText;
	public Color colorChanged;
	public bool isColorChanged;
	public GameObject colorsPane,levels,typeOfLevel;
	/// <summary>
	/// Holds the value from openLevel; any value other than 1 to 4, including the default 0, runs
	/// Level5.
	/// </summary>
	public int levelSelected=0;
	// Use this for initialization
	void Start () {
		// This must run first because every color call reads activeObject.transform.name.
		SetActiveObject(objects[activeObjectIdx]);
		if (CanColor (activeObject.transform.name)) {
			colorsPane.SetActive (true);
		} else {
			colorsPane.SetActive (false);	
		}

		// GetInt returns 0 for a missing key, so color index 0 applies on the first run; both
		// calls run even when CanColor is false.
		carColor (PlayerPrefs.GetInt ("car"));
		carRimColor (PlayerPrefs.GetInt ("rim"));
	}

	public void toggleColorChassis(){
		colorChassis.SetActive (!colorChassis.activeSelf);
		// The outline is white while the panel is shown; when the panel is hidden, the color is
		// parsed from a hex string.
		if(colorChassis.activeSelf){
			colorChassisText.GetComponent<Outline> ().effectColor = Color.white;
		}
		else{
			Color tempColor;

			tempColor= new Color();
			ColorUtility.TryParseHtmlString("#00447E80",out tempColor);
			colorChassisText.GetComponent<Outline> ().effectColor = tempColor;
		}
		
	}

	public void toggleColorWheels(){
		colorWheels.SetActive (!colorWheels.activeSelf);
		if(colorWheels.activeSelf){
			colorWheelsText.GetComponent<Outline> ().effectColor = Color.white;
		}
		else{
			Color tempColor;
			
			tempColor= new Color();
			ColorUtility.TryParseHtmlString("#00447E80",out tempColor);
			colorWheelsText.GetComponent<Outline> ().effectColor = tempColor;
		}
	}
	
	// script does light camera zoom in animation
	IEnumerator doLight(){
		// Each call makes one step: the spot angle grows by 2 below 75 and intensity by 0.2 below
		// 3. Update starts this every frame, so after a reset to 11 the angle reaches 75 in 32
		// frames.
		if(lightSpot.spotAngle<75){
			lightSpot.spotAngle+=2f;
		}
		if(lightSpot.intensity<3f){
			lightSpot.intensity+=0.2f;
		}
		yield return new WaitForSeconds(0.2f);
	
	}

	// Update is called once per frame
	void Update () {
		if (objects [activeObjectIdx].activeSelf == false) {
			objects[activeObjectIdx].SetActive(true);
		}
		StartCoroutine (doLight ());
		if (isColorChanged && CanColor (activeObject.transform.name) && GetMaterialForCar (activeObject.transform.name) != null) {
				
			// PingPong over 50, halved, gives a factor from 0 to 0.5, for example 0.1 at ten
			// seconds; each frame the color moves that fraction of the remaining gap from its
			// current value.
			float linear = Mathf.PingPong (Time.time, 50) / 100;
			GetMaterialForCar(activeObject.transform.name).SetColor("_Color",Color.Lerp (GetMaterialForCar(activeObject.transform.name).color, colorChanged, linear));
		} else if(CanColor(activeObject.transform.name) && GetMaterialForCar (activeObject.transform.name) != null && (colorChanged==GetMaterialForCar (activeObject.transform.name).color)){
			isColorChanged=false;
		}
	}
	public void carRimColor(int index){
		
		// The index is saved before branching, so an unmatched index is stored but changes
		// nothing.
		PlayerPrefs.SetInt ("rim", index);
		// Trucks write rim materials 3 and 4 directly, which also recolors every renderer sharing
		// them, including the Sport_8 and Motor2 rims.
		if (activeObject.transform.name.Contains ("Truck")) {
			if (index == 0) {
				car_rims_materials[3].color = Color.blue;
				car_rims_materials[4].color = Color.blue;

			}
			if (index == 1) {
				car_rims_materials[3].color = Color.green;
				car_rims_materials[4].color = Color.green;



			}
			if (index == 2) {
				car_rims_materials[3].color = Color.yellow;
				car_rims_materials[4].color = Color.yellow;


			}
			if (index == 3) {
				car_rims_materials[3].color = Color.red;
				car_rims_materials[4].color = Color.red;


			}
			if (index == 4) {
				car_rims_materials[3].color = Color.black;
				car_rims_materials[4].color = Color.black;


			}
			if (index == 5) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				car_rims_materials[3].color = customColor;
				car_rims_materials[4].color = customColor;


			}
		} else if (GetMaterialForCarRim (activeObject.transform.name) != null) {
			if (index == 0) {
				GetMaterialForCarRim(activeObject.transform.name).color = Color.blue;
				
			}
			if (index == 1) {
				GetMaterialForCarRim(activeObject.transform.name).color = Color.green;
				
				
				
			}
			if (index == 2) {
				GetMaterialForCarRim(activeObject.transform.name).color = Color.yellow;
				
				
			}
			if (index == 3) {
				GetMaterialForCarRim(activeObject.transform.name).color = Color.red;
				
				
			}
			if (index == 4) {
				GetMaterialForCarRim(activeObject.transform.name).color = Color.black;
				
				
			}
			if (index == 5) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				GetMaterialForCarRim(activeObject.transform.name).color = customColor;
				
				
			}

		}

	}

	public void carColor(int index){
		print ("SETTIN CAR COLOR"+index);

		PlayerPrefs.SetInt ("car", index);
		
		// Trucks set body materials 3 and 4 at once and clear isColorChanged, so Update does not
		// blend them.
		if (activeObject.transform.name.Contains ("Truck")) {
			isColorChanged=false;
			if (index == 0) {
				car_materials[3].color = Color.blue;
				car_materials[4].color = Color.blue;
				
			}
			if (index == 1) {
				car_materials[3].color = Color.green;
				car_materials[4].color = Color.green;
				
				
				
			}
			if (index == 2) {
				car_materials[3].color = Color.yellow;
				car_materials[4].color = Color.yellow;
				
				
			}
			if (index == 3) {
				car_materials[3].color = Color.red;
				car_materials[4].color = Color.red;
				
				
			}
			if (index == 4) {
				car_materials[3].color = Color.black;
				car_materials[4].color = Color.black;
				
				
			}
			if (index == 5) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				car_materials[3].color = customColor;
				car_materials[4].color = customColor;
				
				
			}
		} else {
			// Other vehicles only set the target and the flag; Update recolors the material
			// returned by GetMaterialForCar.
			if (index == 0) {
				Color customColor;                                                      
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#0009BAFF",out customColor);
				colorChanged=customColor;
				isColorChanged=true;
				
			}
			if (index == 1) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#008500FF",out customColor);
				colorChanged=customColor;
				isColorChanged=true;
			}
			if (index == 2) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B7BA00FF",out customColor);
				colorChanged=customColor;
				isColorChanged=true;
			}
			if (index == 3) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#BA0000FF",out customColor);
				colorChanged=customColor;
				isColorChanged=true;
			}
			if (index == 4) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);

				colorChanged= Color.black;
				isColorChanged=true;
			}
			if (index == 5) {
				Color customColor;
				
				customColor= new Color();
				ColorUtility.TryParseHtmlString("#B98600FF",out customColor);
				colorChanged=customColor;
				isColorChanged=true;
			}
		}
	}
	/// <summary>
	/// The first match wins, so a name holding both Sport_4 and Sport_6 gets entry 0; Motor1 maps
	/// to 5, Motor2 to 4, and anything else returns null.
	/// </summary>
	public Material GetMaterialForCar(string str){
		if (str.Contains ("Sport_4")) {
			return car_materials[0];
		}
		if (str.Contains ("Sport_6")) {
			return car_materials[1];
		}
		if (str.Contains ("Sport_7")) {
			return car_materials[2];
		}
		if (str.Contains ("Sport_8")) {
			return car_materials[3];
		}
		if (str.Contains ("Motor1")) {
			return car_materials[5];
		}
		if (str.Contains ("Motor2")) {
			return car_materials[4];
		}
		return null;
	}


	
	public Material GetMaterialForCarRim(string str){
		if (str.Contains ("Sport_4")) {
			return car_rims_materials[0];
		}
		if (str.Contains ("Sport_6")) {
			return car_rims_materials[1];
		}
		if (str.Contains ("Sport_7")) {
			return car_rims_materials[2];
		}
		if (str.Contains ("Sport_8")) {
			return car_rims_materials[3];
		}
		if (str.Contains ("Motor1")) {
			return car_rims_materials[5];
		}
		if (str.Contains ("Motor2")) {
			return car_rims_materials[4];
		}
		return null;
	}

	public void Next() {
		// The current object is hidden before the index advances; with six objects, index 5 wraps
		// to 0.
		objects [activeObjectIdx].SetActive (false);
		activeObjectIdx++;
		if (activeObjectIdx >= objects.Length)
			activeObjectIdx = 0;
		
		objects [activeObjectIdx].SetActive (true);
		activeObject = objects [activeObjectIdx];
		if (CanColor (activeObject.transform.name)) {
			// Only the saved body color is replayed on a switch.
			carColor (PlayerPrefs.GetInt ("car"));
			colorsPane.SetActive (true);
		} else {
			colorsPane.SetActive (false);	
		}
		// This resets the spotlight so that doLight, started from Update, ramps it up again.
		lightSpot.spotAngle = 11;
		lightSpot.intensity = 1f;
	}

	/// <summary>
	/// This is a case-sensitive substring test, so renaming a scene object changes whether its
	/// color pane shows.
	/// </summary>
	public bool CanColor(string  stri){
		if ((stri.Contains ("Sedan")) || (stri.Contains ("Motor")) || (stri.Contains ("ICC"))  || (stri.Contains ("PBR"))  || (stri.Contains ("Sport")) || (stri.Contains("Truck"))) {
			return true;
		}
		return false;
	}

	public void Previous() {
		objects [activeObjectIdx].SetActive (false);
		activeObjectIdx--;
		if (activeObjectIdx < 0)
			activeObjectIdx =objects.Length-1;
		
		objects [activeObjectIdx].SetActive (true);
		activeObject = objects [activeObjectIdx];
		if(CanColor(activeObject.transform.name)){
			colorsPane.SetActive(true);
			carColor(PlayerPrefs.GetInt("car"));
		}
		else{
			colorsPane.SetActive(false);
		}
		lightSpot.spotAngle = 11;
		lightSpot.intensity = 1f;
	}
	
	
	public void StartGG(){
		// Hides the type panel and toggles the level list, so pressing again closes the list.
		typeOfLevel.SetActive (false);
		levels.SetActive (!levels.activeSelf);
	}
	public void Level1(){

		print (activeObjectIdx);


		// Entries 0 to 3 also set defaultVehicle to the index. For LevelN the scene value is N+1,
		// 2N+5 or 2N+6, for example 4, 11 or 12 for Level3; an index of 6 or more leaves
		// levelIndex unchanged.
		if (activeObjectIdx < 4) {
			EVP.VehicleManager.defaultVehicle = activeObjectIdx;
			LoadLevel.levelIndex=2;
			
		} else if (activeObjectIdx == 4) {

			
			LoadLevel.levelIndex=7;
			
			
		}
		else if (activeObjectIdx == 5) {

			LoadLevel.levelIndex = 8;
			
			
		}
		Application.LoadLevelAsync (1);

	}
	public void Level2(){
		// Same pattern as Level1.
		if (activeObjectIdx < 4) {
			EVP.VehicleManager.defaultVehicle = activeObjectIdx;
			LoadLevel.levelIndex=3;
			
		} else if (activeObjectIdx == 4) {
			
			
			LoadLevel.levelIndex=9;
			
			
		}
		else if (activeObjectIdx == 5) {
			
			LoadLevel.levelIndex = 10;
			
			
		}
		Application.LoadLevelAsync (1);
	}
	public void Level3(){
		if (activeObjectIdx < 4) {
			EVP.VehicleManager.defaultVehicle = activeObjectIdx;
			LoadLevel.levelIndex=4;
			
		} else if (activeObjectIdx == 4) {
			
			
			LoadLevel.levelIndex=11;
			
			
		}
		else if (activeObjectIdx == 5) {
			
			LoadLevel.levelIndex = 12;
			
			
		}
		Application.LoadLevelAsync (1);
	}
	public void Level4(){
		if (activeObjectIdx < 4) {
			EVP.VehicleManager.defaultVehicle = activeObjectIdx;
			LoadLevel.levelIndex=5;
			
		} else if (activeObjectIdx == 4) {
			
			
			LoadLevel.levelIndex=13;
			
			
		}
		else if (activeObjectIdx == 5) {
			
			LoadLevel.levelIndex = 14;
			
			
		}
		Application.LoadLevelAsync (1);
	}
	public void Level5(){
		if (activeObjectIdx < 4) {
			EVP.VehicleManager.defaultVehicle = activeObjectIdx;
			LoadLevel.levelIndex=6;
			
		} else if (activeObjectIdx == 4) {
			
			
			LoadLevel.levelIndex=15;
			
			
		}
		else if (activeObjectIdx == 5) {
			
			LoadLevel.levelIndex = 16;
			
			
		}
		Application.LoadLevelAsync (1);
	}

	/// <summary>
	/// Call this before selectedTypeOflevel, which reads levelSelected; it also swaps the level
	/// list for the type panel.
	/// </summary>
	public void openLevel(int selectedLevel){
		levelSelected = selectedLevel;
		levels.SetActive (false);
		typeOfLevel.SetActive (true);
	}

	public void selectedTypeOflevel(int lev){
		// A value of 0 clears isTargetDerby and any other value sets it, before the chosen Level
		// method loads the scene.
		EVP.VehicleManager.isTargetDerby = lev == 0 ? false : true;
		print (EVP.VehicleManager.isTargetDerby + "is target derrby");
		if (levelSelected == 1) {
			Level1();
		} else if (levelSelected == 2) {
			Level2();
		}
		else if(levelSelected == 3){
			Level3();
		}
		else if(levelSelected == 4){
			Level4();
		}
		else{
			Level5();
		}
	}
	void SetActiveObject(GameObject go) {
		go.SetActive(true);
		activeObject = go;
		size = cameraDistance;
	}



}
