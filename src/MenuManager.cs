using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("GameUI/Managering/MenuManager")]
public class MenuManager : MonoBehaviour
{
	//final menu index
	public const int MainMenu = 0;
	public const int Garage = 1;
	public const int LevelSelection = 2;
	public const int Options = 3;
	public const int Options_Graphics = 4;
	public const int Options_Sounds = 5;
	public const int Scores = 6;
	public const int Credits = 7;
	public const int screen_count = 7;
	
	//screens
	public List<GameObject> GameDict;
	public GameObject  mainmenu; //add more screens when you need it
	public GameObject  garage;
	public GameObject  levelselect;
	public GameObject  options;
	public GameObject  graphics;
	public GameObject  sounds;
	public GameObject  scores;
	public GameObject  credits;
	public ScreenManager activeManager;
	public GameObject[] tweenOUT;
	public GameObject[] tweenIN;
	public GameObject disableScreen;
	public GameObject enableScreen;
	public GameObject disableScreenPage;
	public GameObject enableScreenPage;
	public bool screenSwitch;
	public bool pageSwitch;
	public int gameState;
	private bool skip = true;

	//screen triggers
	public bool Mobile;
	public GameObject startScreen;
	public Account account;
	public ScreenSwitchTrigger swt_garage;
	public ScreenSwitchTrigger swt_rewards;
	public ScreenSwitchTrigger swt_login;
	
	//background textures
	public Texture menuPicture;
	public UITexture background;
	public Texture menuLogo;
	public UITexture title;
	public UILabel versionNumber;
	public UISlicedSprite overlayBG;
	public InitializeHandler mainBackgroundInit;
	public UIPanel mainBackgroundPanel;
	
	public enum Transition
	{
		IN = 1,
		OUT = 2
	}
	
	#region NGUIEnableDisableTitleVersionText
	public void NormalBackgroundSetting ()
	{
		title.enabled = true;
		versionNumber.enabled = true;
		overlayBG.enabled = false;
	}
	
	public void LobbyBackgroundSetting()
	{
		title.enabled = false;
		versionNumber.enabled = false;
		overlayBG.enabled = false;	
	}
	
	public void DarkBackgroundSettings ()
	{
		title.enabled = false;
		versionNumber.enabled = false;
		overlayBG.enabled = true;
	}
	
	void Start ()
	{
		mainBackgroundInit.Initialize();
	}
	
	public CreditsManager creditsManager;
	public GameObject exitButton; //desktop
	
	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			if (!account.GetSinglePlayer())
				account.GetMoney( );
		}
	}
	
	void Awake()
	{
		// Init Credits
		if (creditsManager != null)
			creditsManager.Initialize();
		
		//Set the NGUI textures depending on the text style
		background.mainTexture = menuPicture;
		title.mainTexture = menuLogo;
		
		//Search for Account
		Account[] accounts = (Account[])FindObjectsOfType(typeof(Account));
		
		for(int i = 0; i < accounts.Length; i++)
		{
			if(accounts[i].userName!=string.Empty)
			{
				account = accounts[i]; //active account
			}
		}
		
		if(account == null)
		{
			account = (Account)FindObjectOfType(typeof(Account)); //account.prefab
		}
		
		if (account != null)
		{
			//RESET BUILD OS
			Mobile = false;
			#if UNITY_ANDROID || UNITY_IPHONE || UNITY_BLACKBERRY
				exitButton.SetActive(false);
				Mobile = true;
			#endif
			exitButton.SetActive (!Mobile);
			
			if (!Mobile)
			{
				Screen.lockCursor = false;
			}
			
			if(account.GetRewardScreen())
			{
				account.rewardScreen = false;
				CashHandler cashHandler = (CashHandler) FindObjectOfType(typeof(CashHandler));
				swt_rewards.SetScreen();
				SwitchState();
				
				if(cashHandler != null)
				{
					cashHandler.UpdateCash();
				}
			}
			else
			{
				if(account.GetComingFromGame())
				{
					swt_garage.SetScreen();
					SwitchState();
				}
				else
				{
					SwitchState();
					
					startScreen.SetActive(true);
					UITweener[] tweenList = startScreen.gameObject.GetComponentsInChildren<UITweener>();
					for (int l = 0; l < tweenList.Length; l++)
					{
						if (tweenList[l].gameObject.CompareTag("screen"))
						{
							if(tweenList[l].tweenGroup == (int)Transition.IN)
							{
								foreach(InitializeHandler h in startScreen.GetComponentsInChildren<InitializeHandler>())
								{
									h.Initialize();
								}
								tweenList[l].Reset();
								tweenList[l].Play(true);
							}
							else if (tweenList[l].tweenGroup == (int)Transition.OUT)
							{
								tweenList[l].Reset();
							}
						}
					}
					
					//dialog boxes
					if (tweenList.Length == 0)
					{
						foreach(InitializeHandler h in startScreen.GetComponentsInChildren<InitializeHandler>())
						{
							h.Initialize();
						}
					}
				}
			}
		}
	}
	
	public void BackToLogin()
	{
		swt_login.SetScreen();
		SwitchState();
	}
	
	public void SetScreen(GameObject _enableScreen, GameObject _disableScreen, GameObject _enableScreenPage, GameObject _disableScreenPage, bool _screenSwitch, bool _pageSwitch, List<GameObject> _specificEnables, List<GameObject> _specificDisables)
	{
		screenSwitch = _screenSwitch;
		pageSwitch = _pageSwitch;
		
		
		if (_specificEnables.Count != 0)
		{
			for (int i = 0 ; i < _specificEnables.Count; i++)
			{
				_specificEnables[i].SetActive(true);
				InitializeHandler ih = _specificEnables[i].GetComponent<InitializeHandler>();
				
				if(ih != null)
				{
					ih.Initialize();
				}
			}
		}
		
		if (_specificDisables.Count != 0)
		{			
			for (int i = 0 ; i < _specificDisables.Count; i++)
			{
				_specificDisables[i].SetActive(false);
			}
		}
		
		enableScreen.GetComponent<PanelManager>().screenSwitch = screenSwitch;
		enableScreen.GetComponent<PanelManager>().pageSwitch = pageSwitch;
		
		if (screenSwitch)
		{
			if (_disableScreen != null)
			{
				disableScreen = _disableScreen;
			}
			else if (_disableScreen == null)
			{
				disableScreen = enableScreen;
				UITweener[] tweenList = disableScreen.gameObject.GetComponentsInChildren<UITweener>();
				for (int i = 0; i < tweenList.Length; i++)
				{
					if (tweenList[i].gameObject.CompareTag("screen"))
					{
						if(tweenList[i].tweenGroup == (int)Transition.IN)
						{
							foreach(InitializeHandler h in enableScreen.GetComponentsInChildren<InitializeHandler>())
							{
								h.Initialize();
							}
							tweenList[i].Reset();
							tweenList[i].Play(true);
						}
						else if (tweenList[i].tweenGroup == (int)Transition.OUT)
						{
							tweenList[i].Reset();
						}
					}
				}
			}
			
			enableScreen = _enableScreen;
		}
		
		if (pageSwitch)
		{
			if (_disableScreenPage != null)
			{
				disableScreenPage = _disableScreenPage;
			}
			else if (_disableScreenPage == null)
			{
				disableScreenPage = enableScreenPage;
			}
				
			if (_enableScreenPage != null)
			{
				enableScreenPage = _enableScreenPage;
			}
			else if (_enableScreenPage == null)
			{
				enableScreenPage = null;
			}
		}
		
		if(_enableScreen != null && _disableScreen != null)
		{
			if(_disableScreen != startScreen && _enableScreen != startScreen)
			{
				DarkBackgroundSettings();
			}
			else if(_enableScreen.gameObject.name == "multiplayer")
			{
				LobbyBackgroundSetting();
			}
			else
			{
				NormalBackgroundSetting();
			}
		}
		
		if(_enableScreen != null && _disableScreen != null && _enableScreen.gameObject.name == "LoadingScreen")
		{
			background.enabled = false;
		}
	}
	
	public void SwitchState()
	{
		#region Main Screen
		if (screenSwitch)
		{
			disableScreen.SetActive(false);
			enableScreen.SetActive(true);
			
			foreach(InitializeHandler h in enableScreen.GetComponentsInChildren<InitializeHandler>())
			{
				h.Initialize();
			}
			
			UITweener[] tweenList = enableScreen.gameObject.GetComponentsInChildren<UITweener>();
			for (int i = 0; i < tweenList.Length; i++)
			{
				if (tweenList[i].gameObject.CompareTag("screen"))
				{
					if(tweenList[i].tweenGroup == (int)Transition.IN)
					{
						foreach(InitializeHandler h in enableScreen.GetComponentsInChildren<InitializeHandler>())
						{
							h.Initialize();
						}
						tweenList[i].Reset();
						tweenList[i].Play(true);
					}
					else if (tweenList[i].tweenGroup == (int)Transition.OUT)
					{
						tweenList[i].Reset();
					}
				}
			}
			
			if (tweenList.Length == 0)
			{
				foreach(InitializeHandler h in startScreen.GetComponentsInChildren<InitializeHandler>())
				{
					h.Initialize();
				}
			}
		}
		#endregion
		#region Page
		if (pageSwitch)
		{
			if (disableScreenPage != null)
			{
				UITweener[] tweenList = disableScreenPage.gameObject.GetComponentsInChildren<UITweener>();
				for (int i = 0; i < tweenList.Length; i++)
				{
					if (tweenList[i].gameObject.CompareTag("page"))
					{
						if(tweenList[i].tweenGroup == (int)Transition.IN)
						{
							foreach(InitializeHandler h in enableScreen.GetComponentsInChildren<InitializeHandler>())
							{
								h.Initialize();
							}
						}
					}
				}
				
				if (tweenList.Length == 0)
				{
					foreach(InitializeHandler h in startScreen.GetComponentsInChildren<InitializeHandler>())
					{
						h.Initialize();
					}
				}
			
				disableScreenPage.SetActive(false);
			}
			else if (enableScreenPage != null)
			{
				if (enableScreenPage.activeSelf)
				{
					enableScreenPage.SetActive(false);
				}
			}
			
			if (enableScreenPage != null)
			{
				enableScreenPage.SetActive(true);
				
				foreach(InitializeHandler h in enableScreenPage.GetComponentsInChildren<InitializeHandler>())
				{
					h.Initialize();
				}
				
				PageManager pageManager = enableScreenPage.GetComponent<PageManager>();
				
				if (pageManager != null)
				{
					//by default, put the PageManager to the PanelManager
					enableScreen.GetComponent<PanelManager>().SetNewPageManager(pageManager);
					enableScreen.GetComponent<PanelManager>().containsPageManager = true;
				}
				else
				{
					enableScreen.GetComponent<PanelManager>().containsPageManager = false;
				}
				
				UITweener[] tweenList = enableScreenPage.gameObject.GetComponentsInChildren<UITweener>();
				for (int i = 0; i < tweenList.Length; i++)
				{
					if (tweenList[i].gameObject.CompareTag("page"))
					{
						if(tweenList[i].tweenGroup == (int)Transition.IN)
						{
							tweenList[i].Reset();
							tweenList[i].Play(true);
						}
						else if (tweenList[i].tweenGroup == (int)Transition.OUT)
						{
							tweenList[i].Reset();
						}
					}
				}	
			}
		}
		#endregion	
	}
	
	void Update ()
	{
		exitButton.SetActive(!Mobile);
	}
	#endregion
}
