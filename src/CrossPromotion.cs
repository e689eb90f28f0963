/*
 * Shows a pulsing promotional icon and an interstitial once network checks and downloads succeed,
 * and reports device data and clicks to a web endpoint. When testingMode is false, Start launches
 * CheckConnection. A finished ping triggers getUserData, which sends device data, and fetchGameId,
 * whose text reply starts the image download. getImageData sets imageAvailable, which gates
 * Update's scale animation and the show methods. buttonClicked reports the click and opens a store
 * page for gameId.
 */
using UnityEngine;
using System.Collections;
using System; //DateTime is in System namespace


using UnityEngine.UI; //has to be added for accesing Button class

public class CrossPromotion : MonoBehaviour
{
	private bool connectedToNetwork = false;
	private bool imageAvailable = false;
	public Image cpImage;

	public GameObject cpImageContainer;
	/// <summary>
	/// False shrinks the icon container through SizeUp and true grows it through SizeDown; those
	/// methods flip this flag at 0.85 and 1.0.
	/// </summary>
	private bool scaleDirection = false;
	public Image interstitialIcon;
	public Image interstitialContainer;

	public Image downloadButton;
	public Image cancelButton;


	private string gameId;
	private string date;
	private string gameName;
	private string deviceId;
	private string deviceModel;
	private string osVersion;
	private string language;
	private string platform;

	/// <summary>
	/// While true, Start and Update skip all networking, button wiring and animation, so the
	/// component stays idle.
	/// </summary>
	public bool testingMode=true;

	static CrossPromotion instance=null;
	/// <summary>
	/// Keeps a single persistent instance: the first one survives scene loads, and any later copy
	/// destroys its whole GameObject and returns before it can replace instance.
	/// </summary>
	void Awake() {
		if (instance) {
			DestroyImmediate(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad (this.gameObject);

		if (testingMode == false) 
		{
			
			StartCoroutine(CheckConnection());
			

			CreateOnClickFunctions();
			
		}
		
	}

	void Update()
	{

		
		if (testingMode == false) 
		{
			
			// Animates only after the ping finished and the image downloaded, and only while both
			// references are still assigned.
			if (connectedToNetwork == true && imageAvailable == true && cpImageContainer && cpImage) 
			{

				float scale;
				if(scaleDirection==false)
				{
					scale=SizeUp(cpImageContainer.transform.localScale.x);
				}
				else
				{
					scale=SizeDown(cpImageContainer.transform.localScale.x);
				}

				// Uniform pulse at 0.0025 per frame: going from 1.0 down to 0.85 takes about 60
				// frames, then about 60 frames back up.
				cpImageContainer.transform.localScale = new Vector3(scale, scale, scale);



				
				
				
				
				
				
			}
		}
	}

	/// <summary>
	/// Polls the ping at each frame end; once isDone is set it starts the data report and id fetch,
	/// otherwise it gives up 10 seconds after level load and leaves connectedToNetwork false.
	/// </summary>
	IEnumerator CheckConnection()
	{
		float startTime=Time.timeSinceLevelLoad;
		var ping = new Ping("8.8.8.8");
		while(true)
		{
			if(ping.isDone)
			{

				getUserData();
				fetchGameId();
				connectedToNetwork=true;
				
				
				yield break;
			}
			
			if( Time.timeSinceLevelLoad-startTime > 10)
			{
			

				connectedToNetwork=false;
				

				yield break;
				
				
				
				
			}
			
			yield return new WaitForEndOfFrame();
		}
	}


	/// <summary>
	/// Fills the fields that buttonClicked reuses, then sends them as escaped query parameters.
	/// </summary>
	void getUserData()
	{
		var dt = DateTime.Now;
		date=dt.ToString("yyyy-MM-dd");
		gameName = Application.productName;
		deviceId = SystemInfo.deviceUniqueIdentifier;
		deviceModel = SystemInfo.deviceModel;
		osVersion = SystemInfo.operatingSystem;
		language = Application.systemLanguage.ToString();
		// Any platform other than Android or iPhone keeps this placeholder; platform is sent only
		// in buttonClicked's report.
		platform="newplatform";
		if (Application.platform == RuntimePlatform.Android) 
		{
			platform="Android";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			
			platform="iOS";
		}
		

		string url = string.Empty;

		url="https://www.promo-host.example/gData_android.php?curdate="+Uri.EscapeDataString(date)+"&game_name="+Uri.EscapeDataString(gameName)+"&device_id="+Uri.EscapeDataString(deviceId)+"&device_model="+Uri.EscapeDataString(deviceModel)+"&os_version="+Uri.EscapeDataString(osVersion)+"&language="+Uri.EscapeDataString(language);

		//replace 'space' with '%20' since 'space' is not allowed in URLs

		string urlFinal=url.Replace(" ", "%20");

		WWW www = new WWW(urlFinal);
		
		StartCoroutine(sendData(www));

		
		
	}
	
	
	/// <summary>
	/// Waits for the request to finish and only logs the response body or the error; nothing else
	/// reads the result.
	/// </summary>
	IEnumerator sendData(WWW www)
	{
	
		
		yield return www;

		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.data);
			
		} else {
			Debug.Log ("WWW Error: " + www.error);
			
		}
	}



	void fetchImage()
	{
		StartCoroutine(getImageData("http://promo-host.example/256-android.png"));
		
	}

	/// <summary>
	/// On a failed download imageAvailable stays false, so the show methods do nothing and Update
	/// never animates.
	/// </summary>
	IEnumerator getImageData(string url)
	{
	
		
		WWW www = new WWW(url);
		
		yield return www;

		if (www.error != null) {
			yield break;
		}

		imageAvailable = true;

		// Each sprite covers the whole texture with a centred pivot; a 256x256 download gives a
		// Rect of 0, 0, 256, 256.
		cpImage.sprite = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
		interstitialIcon.sprite = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
		cpImage.gameObject.SetActive(true);



		cpImage.GetComponent<Button>().onClick.AddListener(buttonClicked);
		
		

		
		
	}


	/// <summary>
	/// Shrinks, despite its name: subtracts 0.0025 while scale is above 0.85 and flips
	/// scaleDirection once it reaches 0.85; at or below 0.85 it returns scale unchanged.
	/// </summary>
	float SizeUp(float scale)
	{
		
		if(scale>0.85f)
		{

			scale-=0.0025f;
			if(scale<=0.85f)
			{
				scaleDirection=true;
			}
			
		}
		
		return scale;
	}
	
	/// <summary>
	/// Grows scale by 0.0025 while below 1.0 and hands control back to SizeUp once it reaches 1.0.
	/// </summary>
	float SizeDown(float scale)
	{
		
		if(scale<1.0f)
		{
			scale+=0.0025f;
			if(scale>=1.0f)
			{
				scaleDirection=false;
			}
			
		}
		
		return scale;
	}

	void fetchGameId()
	{
		StartCoroutine(getTextData ("http://promo-host.example/id-android.txt"));
		
	}

	IEnumerator getTextData(string url)
	{
	
		WWW w = new WWW(url);
		
		yield return w;

		if (w.error != null) {
			Debug.Log ("Error .. " + w.error);
		} else {
			Debug.Log ("Found ... ==>" + w.text+"<==");


			// The image coroutine runs up to its first yield, so the request is issued before
			// gameId is assigned on the next line.
			fetchImage();

			gameId=w.text;
		}
	}

	/// <summary>
	/// Hides the interstitial and reports the click with the fields getUserData filled, then opens
	/// the store page; a null gameId becomes an empty, trimmed id.
	/// </summary>
	public void buttonClicked()
	{

		interstitialContainer.gameObject.SetActive(false);
		
		string url = string.Empty;
		
		url="https://www.promo-host.example/gData_Ads.php?curdate="+Uri.EscapeDataString(date)+"&platform="+Uri.EscapeDataString(platform)+"&game_name="+Uri.EscapeDataString(gameName)+"&device_id="+Uri.EscapeDataString(deviceId)+"&device_model="+Uri.EscapeDataString(deviceModel)+"&os_version="+Uri.EscapeDataString(osVersion)+"&language="+Uri.EscapeDataString(language);
		
		string urlFinal=url.Replace(" ", "%20");
		
		WWW www = new WWW(urlFinal);
		
		StartCoroutine(sendData(www));
		Debug.Log(url);





		Application.OpenURL("market://details?id="+Uri.EscapeDataString((gameId ?? string.Empty).Trim()));
	}

	public void hideCPIcon()
	{
		cpImageContainer.gameObject.SetActive(false);
	}

	public void showCPIcon()
	{


		// The icon can be shown only after getImageData succeeded; hiding has no such check.
		if (imageAvailable == true) {
			cpImageContainer.gameObject.SetActive(true);
		}

	}


	public void showCPInterstatial()
	{


		if (imageAvailable == true) {
			interstitialContainer.gameObject.SetActive (true);
		}
		
	}

	public void hideCPInterstitial()
	{
		interstitialContainer.gameObject.SetActive (false);
		
	}

	/// <summary>
	/// Called from Start only when testingMode is false; calling it again adds duplicate listeners.
	/// </summary>
	public void CreateOnClickFunctions()
	{


		downloadButton.GetComponent<Button> ().onClick.AddListener (buttonClicked);
		
		cancelButton.GetComponent<Button> ().onClick.AddListener (hideCPInterstitial);
		
		
	}
}
