/*
 * Drives the home screen: Initialize looks up each child widget by a fixed path and wires the
 * button listeners, OnEnable repaints every panel from the current TRAppUser, and Update polls the
 * user's chest count each frame to redraw the chest panel or tick its countdown. Map and team-size
 * picks are written straight into the user object and then re-highlighted, and the map pick also
 * moves the board and camera. Battle buttons spawn a launcher component under the application
 * object. Dispose unhooks listeners and drops references before calling the base.
 */
using System;
using System.Collections.Generic;
using ClientFramework.UI.Screens;
using ClientFramework.UI;
using ClientFramework.UI.Windows.Default;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using App.Users;
using GameVis.TR;
using ClientFramework.Battles;
using ClientFramework.Battles.Launchers;
using ClientFramework.Lobby;

namespace App.Home
{
	public class HomeScreen:ScreenUIElement
	{
		TextMeshProUGUI _userText;

		Button _logoutButton;

		Button _localBattleButton;
		Button _pvpBattleButton;
		Button _pveBattleButton;
		Button _testBattleButton;

		RectTransform _battleDeckCardsContainer;
		/// <summary>
		/// Views built by RefreshCards; ClearCards disposes them before each rebuild and on
		/// Dispose.
		/// </summary>
		List<AppCardView> _battleDeckCardViews=new List<AppCardView>();

		Button _cardDeckSetupButton;

		/// <summary>
		/// Keyed by map id; OnMapButtonClick stores this key in selectedMap, and UpdateSelectedMap
		/// compares against it for the highlight.
		/// </summary>
		Dictionary<string,Button> _mapButtons;

		Dictionary<int,Button> _teamSizeButtons;

		RectTransform _chestsContainer;
		TextMeshProUGUI _chestsChargeTimeText;
		Button _chargeChestsButton;
		/// <summary>
		/// Five chest images; entry k is the child named k under the chests container.
		/// </summary>
		List<Image> _chests;
		/// <summary>
		/// Chest count last drawn by UpdateChests; Update compares it with the user's count to
		/// detect a change.
		/// </summary>
		int chestsCount;
		/// <summary>
		/// Countdown value last written to the label, so the text is reformatted only when the
		/// whole second changes.
		/// </summary>
		int chestsChargeSeconds;
		Sprite _silverChestSprite;
		Sprite _goldChestSprite;

		TextMeshProUGUI _goldAmount;
		TextMeshProUGUI _gemsAmount;

		public HomeScreen()
		{
		}

		/// <summary>
		/// Returns false without touching the widgets if base initialization fails. Each Find uses
		/// a fixed path, and a missing path makes Find yield null so the following GetComponent
		/// call throws; renamed layout objects must be mirrored here.
		/// </summary>
		protected override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}
			_silverChestSprite=ClientFramework.App.SpriteCache.Instance.GetSprite("App/Images/SilverChest");
			_goldChestSprite=ClientFramework.App.SpriteCache.Instance.GetSprite("App/Images/GoldChest");
			TextMeshProUGUI versionText=rectTransform.Find("Version").GetComponent<TextMeshProUGUI>();
			versionText.text="v."+AppSettings.appVersion;
			_userText=rectTransform.Find("User").GetComponent<TextMeshProUGUI>();
			_logoutButton=rectTransform.Find("LogoutButton").GetComponent<Button>();
			_logoutButton.onClick.AddListener(OnLogoutButtonClick);
			_localBattleButton=rectTransform.Find("PlayButtons/LocalBattleButton").GetComponent<Button>();
			_localBattleButton.onClick.AddListener(OnLocalBattleButtonClick);
			_pvpBattleButton=rectTransform.Find("PlayButtons/PvpBattleButton").GetComponent<Button>();
			_pvpBattleButton.onClick.AddListener(OnPvpBattleButtonClick);
			_pveBattleButton=rectTransform.Find("PlayButtons/PveBattleButton").GetComponent<Button>();
			_pveBattleButton.onClick.AddListener(OnPveBattleButtonClick);
			_testBattleButton=rectTransform.Find("PlayButtons/TestBattleButton").GetComponent<Button>();
			_testBattleButton.onClick.AddListener(OnTestBattleButtonClick);
			// The test battle button is forced visible only in the editor; in a build it keeps
			// whatever active state the layout gives it.
			if (Application.isEditor)
			{
				_testBattleButton.gameObject.SetActive(true);
			}
			_cardDeckSetupButton=rectTransform.Find("Cards/Deck").GetComponent<Button>();
			_cardDeckSetupButton.onClick.AddListener(OnCardDeckSetupButtonClick);
			_battleDeckCardsContainer=rectTransform.Find("Cards/Deck").GetComponent<RectTransform>();
			_mapButtons=new Dictionary<string, Button>();
			_mapButtons.Add("test02",rectTransform.Find("MapSelect/Maps/test02").GetComponent<Button>());
			_mapButtons.Add("classic",rectTransform.Find("MapSelect/Maps/classic").GetComponent<Button>());
			_teamSizeButtons=new Dictionary<int, Button>();
			_teamSizeButtons.Add(1,rectTransform.Find("TeamSize/Panel/1x1").GetComponent<Button>());
			_teamSizeButtons.Add(2,rectTransform.Find("TeamSize/Panel/2x2").GetComponent<Button>());
			_teamSizeButtons.Add(3,rectTransform.Find("TeamSize/Panel/3x3").GetComponent<Button>());
			// Each listener captures its own key, so a click passes that button's map id; the
			// team-size loop below does the same with sizes.
			foreach(KeyValuePair<string,Button> pair in _mapButtons)
			{
				string mapId=pair.Key;
				pair.Value.onClick.AddListener(()=>OnMapButtonClick(mapId));
			}
			foreach(KeyValuePair<int,Button> pair in _teamSizeButtons)
			{
				int size=pair.Key;
				pair.Value.onClick.AddListener(()=>OnTeamSizeButtonClick(size));
			}
			_chestsContainer=rectTransform.Find("Chests/Chests").GetComponent<RectTransform>();
			_chestsChargeTimeText=rectTransform.Find("Chests/ChargeTime").GetComponent<TextMeshProUGUI>();
			_chargeChestsButton=rectTransform.Find("Chests/ChargeButton").GetComponent<Button>();
			_chargeChestsButton.onClick.AddListener(OnChargeChestsButtonClick);
			_chests=new List<Image>();
			// Expects exactly five chest slots named 0 to 4; UpdateChests indexes the same range.
			for(int k=0;k<5;k++)
			{
				_chests.Add(_chestsContainer.Find(k.ToString()).GetComponent<Image>());
			}
			_goldAmount=rectTransform.Find("Gold/Amount").GetComponent<TextMeshProUGUI>();
			_gemsAmount=rectTransform.Find("Gems/Amount").GetComponent<TextMeshProUGUI>();
			return true;
		}

		/// <summary>
		/// Refreshing is skipped until initialized because every Update method below dereferences
		/// the widgets found in Initialize.
		/// </summary>
		protected override void OnEnable()
		{
			if (!isInitialized)
			{
				return;
			}
			UpdateSelectedTeamSize();
			UpdateSelectedMap();
			RefreshCards();
			UpdateChests();
			UpdateChestChargeTime();
			UpdateResources();
		}

		/// <summary>
		/// Runs every frame. A changed chest count redraws the chests and the countdown. With no
		/// chests left, only the countdown is refreshed, and UpdateChestChargeTime keeps that cheap
		/// by skipping unchanged seconds.
		/// </summary>
		protected override void Update()
		{
			if (chestsCount!=TRApplication.instance.trAppUser.chestCount)
			{
				UpdateChests();
				UpdateChestChargeTime();
			}
			else if (chestsCount<=0)
			{
				UpdateChestChargeTime();
			}
		}

		/// <summary>
		/// Asks for confirmation and passes Application.Quit as the window's callback.
		/// </summary>
		public override void OnNativeBackButton()
		{
			YesNoWindow.Create("Exit confirm","Do you really want to exit?",Application.Quit);
		}

		/// <summary>
		/// Clicking the map that is already selected returns early, so the board and camera are not
		/// reset for nothing.
		/// </summary>
		void OnMapButtonClick(string mapId)
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			if (appUser.selectedMap==mapId)
			{
				return;
			}
			appUser.selectedMap=mapId;
			UpdateSelectedMap();
		}

		void OnTeamSizeButtonClick(int teamSize)
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			if (appUser.selectedTeamSize==teamSize)
			{
				return;
			}
			appUser.selectedTeamSize=teamSize;
			UpdateSelectedTeamSize();	
		}

		/// <summary>
		/// Shows a wait window until the server answers. The window is disposed on both outcomes,
		/// but only a success charges the local user and redraws the chests, so a failure leaves
		/// the panel as it was.
		/// </summary>
		void OnChargeChestsButtonClick()
		{
			var waitWindow=ClientFramework.App.ClientApplication.instance.ShowWaitWindow("Charge chests","Please wait...");
			TRApplication.instance.dbMediator.ChargeChests((bool success)=>
			{
				waitWindow.Dispose();
				if (success)
				{
					TRAppUser appUser=TRApplication.instance.trAppUser;
					appUser.ChargeChests();
					UpdateChests();
				}
			});
		}

		/// <summary>
		/// Sets the board of the selected map, moves the camera to that map's Player1Observe point,
		/// then re-highlights the map buttons.
		/// </summary>
		void UpdateSelectedMap()
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			Games.TR.Data.Static.MapData map=TRApplication.instance.maps[appUser.selectedMap];
			TRApplication.instance.SetBoard(map.board);
			Games.TR.Data.Static.RealPositionData cameraData=map.cameraPoints["Player1Observe"];
			Transform camera=ClientFramework.App.ClientApplication.instance.cameraController.camera.transform;
			// Any running iTween on the camera is stopped first, so a tween in progress cannot
			// move it away from the position set next.
			iTween.Stop(camera.gameObject);
			camera.position=new Vector3(cameraData.x,cameraData.y,cameraData.z);
			camera.rotation=Quaternion.Euler(cameraData.rotX,cameraData.rotY,cameraData.rotZ);
			foreach(KeyValuePair<string,Button> pair in _mapButtons)
			{
				// The selected map gets a translucent green tint and every other button a
				// translucent white; UpdateSelectedTeamSize uses the same two colors.
				pair.Value.transform.GetComponent<Image>().color=(appUser.selectedMap==pair.Key) ? new Color(0.5f,1,0.5f,0.5f) : new Color(1,1,1,0.7f);
			}
		}

		void UpdateSelectedTeamSize()
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			foreach(KeyValuePair<int,Button> pair in _teamSizeButtons)
			{
				pair.Value.transform.GetComponent<Image>().color=(appUser.selectedTeamSize==pair.Key) ? new Color(0.5f,1,0.5f,0.5f) : new Color(1,1,1,0.7f);
			}
		}

		/// <summary>
		/// With zero or fewer chests, the chest row is hidden and the countdown and charge button
		/// are shown; otherwise the reverse.
		/// </summary>
		void UpdateChests()
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			chestsCount=appUser.chestCount;
			if (chestsCount<=0)
			{
				_chestsContainer.gameObject.SetActive(false);
				_chestsChargeTimeText.gameObject.SetActive(true);
				_chargeChestsButton.gameObject.SetActive(true);
			}
			else
			{
				_chestsContainer.gameObject.SetActive(true);
				_chestsChargeTimeText.gameObject.SetActive(false);
				_chargeChestsButton.gameObject.SetActive(false);
				// The last filled slot gets the gold sprite and the rest get silver; filled slots
				// are white and empty ones gray. For example, with 3 chests, slots 0 and 1 are
				// white silver, slot 2 is white gold, and slots 3 and 4 are gray silver.
				for(int k=0;k<5;k++)
				{
					Image chestImage=_chests[k];
					if (k==chestsCount-1)
					{
						chestImage.sprite=_goldChestSprite;
					}
					else
					{
						chestImage.sprite=_silverChestSprite;
					}
					if (k<chestsCount)
					{
						chestImage.color=Color.white;
					}
					else
					{
						chestImage.color=Color.gray;
					}

				}
			}
		}

		/// <summary>
		/// Both times are tick counts turned into DateTime values. Once the charge time has passed,
		/// the counter is reset and UpdateChests redraws from the user's current count. Otherwise
		/// the remaining whole seconds are shown; for example, a charge time 90 seconds after the
		/// server time gives 90, formatted by VisUtils.FormatTime.
		/// </summary>
		void UpdateChestChargeTime()
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			if (appUser.chestChargeTime<TRApplication.instance.dbMediator.serverTime)
			{
				chestsChargeSeconds=0;
				UpdateChests();
				return;
			}
			TimeSpan timeSpan=new System.DateTime(appUser.chestChargeTime)-new System.DateTime(TRApplication.instance.dbMediator.serverTime);
			int seconds=(int)timeSpan.TotalSeconds;
			// Unchanged seconds return early, since Update calls this every frame while no chests
			// remain.
			if (chestsChargeSeconds==seconds)
			{
				return;
			}
			chestsChargeSeconds=seconds;
			if (chestsChargeSeconds<0)
			{
				chestsCount=appUser.chestCount;
				UpdateChests();
			}
			else
			{
				_chestsChargeTimeText.text=VisUtils.FormatTime(chestsChargeSeconds);
			}
		}

		/// <summary>
		/// Reads the Gold and Gems entries of the user's resources and prints their values as text.
		/// </summary>
		void UpdateResources()
		{
			TRAppUser appUser=TRApplication.instance.trAppUser;
			_goldAmount.text=appUser.resources.GetValue("Gold").ToString();
			_gemsAmount.text=appUser.resources.GetValue("Gems").ToString();
		}

		/// <summary>
		/// Only an FBSocialModel is logged out; with any other social model the button does
		/// nothing. After logout, a wait window asks the user to restart the app.
		/// </summary>
		void OnLogoutButtonClick()
		{
			var fbSocialModel=TRApplication.instance.socialModel as App.Social.FBook.FBSocialModel;
			if (fbSocialModel!=null)
			{
				fbSocialModel.Logout();
				ClientFramework.App.ClientApplication.instance.ShowWaitWindow("Logout complete","Please restart app");
			}
		}

		void OnCardDeckSetupButtonClick()
		{
			TRApplication.instance.stateMachine.SetState(4,null);
		}

		public void SetUserData(string userId,string screenName)
		{
			_userText.text=screenName;
		}

		/// <summary>
		/// Refuses to start when a battle is already running or when the lobby is missing or not
		/// ready, showing an error message in each case. Otherwise a PvpBattleLauncher on a new
		/// GameObject under the application object gets the lobby and battle mediators plus the
		/// application's start and completion callbacks, then launches.
		/// </summary>
		void OnPvpBattleButtonClick()
		{
			BattleMediator battleMediator=TRApplication.instance.battleMediator;
			LobbyMediator lobbyMediator=TRApplication.instance.lobbyMediator;
			if (battleMediator.currentBattle!=null)
			{
				ClientFramework.App.ClientApplication.instance.ShowMessageWindow("Ошибка","Уже есть запущенная битва");
				return;
			}
			if (lobbyMediator==null || !lobbyMediator.isReady)
			{
				ClientFramework.App.ClientApplication.instance.ShowMessageWindow("Ошибка","Нет подключения к серверу");
				return;
			}
			var battleLauncherGO=new GameObject("pvp battle launcher");
			battleLauncherGO.transform.SetParent(TRApplication.instance.transform,false);
			var battleLauncher=battleLauncherGO.AddComponent<PvpBattleLauncher>();
			battleLauncher.Initialize("tr",lobbyMediator,battleMediator,TRApplication.instance.OnBattleStarting,TRApplication.instance.OnBattleComplete);
			battleLauncher.Launch();
		}

		/// <summary>
		/// Same guards as the PvP button, but the launcher receives a battle description built by
		/// the tr game coordinator instead of a game id.
		/// </summary>
		void OnPveBattleButtonClick()
		{
			BattleMediator battleMediator=TRApplication.instance.battleMediator;
			LobbyMediator lobbyMediator=TRApplication.instance.lobbyMediator;
			if (battleMediator.currentBattle!=null)
			{
				ClientFramework.App.ClientApplication.instance.ShowMessageWindow("Ошибка","Уже есть запущенная битва");
				return;
			}
			if (lobbyMediator==null || !lobbyMediator.isReady)
			{
				ClientFramework.App.ClientApplication.instance.ShowMessageWindow("Ошибка","Нет подключения к серверу");
				return;
			}
			var gameCoordinator=(TRGameCoordinator)TRApplication.instance.battleMediator.gameCoordinators["tr"];
			var battleDescription=gameCoordinator.CreateTestBattleDescription();
			var battleLauncherGO=new GameObject("pve battle launcher");
			battleLauncherGO.transform.SetParent(TRApplication.instance.transform,false);
			var battleLauncher=battleLauncherGO.AddComponent<PveBattleLauncher>();
			battleLauncher.Initialize(battleDescription,lobbyMediator,battleMediator,TRApplication.instance.OnBattleStarting,TRApplication.instance.OnBattleComplete);
			battleLauncher.Launch();
		}

		/// <summary>
		/// Starts a battle from the coordinator's test description without checking for a running
		/// battle or a lobby connection; OnTestBattleButtonClick does the same with only a
		/// different GameObject name.
		/// </summary>
		void OnLocalBattleButtonClick()
		{
			var gameCoordinator=(TRGameCoordinator)TRApplication.instance.battleMediator.gameCoordinators["tr"];
			var battleDescription=gameCoordinator.CreateTestBattleDescription();
			var battleLauncherGO=new GameObject("local battle launcher");
			battleLauncherGO.transform.SetParent(TRApplication.instance.transform,false);
			var battleLauncher=battleLauncherGO.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription,TRApplication.instance.battleMediator,TRApplication.instance.OnBattleStarting,TRApplication.instance.OnBattleComplete);
			battleLauncher.Launch();
		}

		void OnTestBattleButtonClick()
		{
			var gameCoordinator=(TRGameCoordinator)TRApplication.instance.battleMediator.gameCoordinators["tr"];
			var battleDescription=gameCoordinator.CreateTestBattleDescription();
			var battleLauncherGO=new GameObject("test battle launcher");
			battleLauncherGO.transform.SetParent(TRApplication.instance.transform,false);
			var battleLauncher=battleLauncherGO.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription,TRApplication.instance.battleMediator,TRApplication.instance.OnBattleStarting,TRApplication.instance.OnBattleComplete);
			battleLauncher.Launch();
		}

		/// <summary>
		/// Disposes every view, then empties the list so RefreshCards starts from zero.
		/// </summary>
		void ClearCards()
		{
			for(int cardIndex=0;cardIndex<_battleDeckCardViews.Count;cardIndex++)
			{
				_battleDeckCardViews[cardIndex].Dispose();
			}
			_battleDeckCardViews.Clear();
		}

		/// <summary>
		/// Rebuilds the deck row from scratch: unit cards first, then spell cards, all parented to
		/// the same container in list order.
		/// </summary>
		void RefreshCards()
		{
			ClearCards();
			TRAppUser appUser=TRApplication.instance.trAppUser;
			for(int cardIndex=0;cardIndex<appUser.unitDeck.Count;cardIndex++)
			{
				AppCard appCard=appUser.unitDeck[cardIndex];
				AppCardView cardView=AppCardView.Create(appCard,_battleDeckCardsContainer);
				_battleDeckCardViews.Add(cardView);
			}
			for(int cardIndex=0;cardIndex<appUser.spellDeck.Count;cardIndex++)
			{
				AppCard appCard=appUser.spellDeck[cardIndex];
				AppCardView cardView=AppCardView.Create(appCard,_battleDeckCardsContainer);
				_battleDeckCardViews.Add(cardView);
			}
		}

		/// <summary>
		/// A second call returns at the isDisposed check. Button listeners are removed before their
		/// references are dropped, card views are disposed, and base.Dispose runs last after every
		/// field is released.
		/// </summary>
		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}
			_userText=null;
			_mapButtons.Clear();
			_teamSizeButtons.Clear();
			_localBattleButton.onClick.RemoveListener(OnLocalBattleButtonClick);
			_localBattleButton=null;
			_logoutButton.onClick.RemoveListener(OnLogoutButtonClick);
			_logoutButton=null;
			_pvpBattleButton.onClick.RemoveListener(OnPvpBattleButtonClick);
			_pvpBattleButton=null;
			_pveBattleButton.onClick.RemoveListener(OnPveBattleButtonClick);
			_pveBattleButton=null;
			_testBattleButton.onClick.RemoveListener(OnTestBattleButtonClick);
			_testBattleButton=null;
			_cardDeckSetupButton.onClick.RemoveListener(OnCardDeckSetupButtonClick);
			_cardDeckSetupButton=null;
			ClearCards();
			_battleDeckCardsContainer=null;
			_chests.Clear();
			_chestsContainer=null;
			_chestsChargeTimeText=null;
			if (_chargeChestsButton!=null)
			{
				_chargeChestsButton.onClick.RemoveListener(OnChargeChestsButtonClick);
				_chargeChestsButton=null;
			}
			_silverChestSprite=null;
			_goldChestSprite=null;
			_goldAmount=null;
			_gemsAmount=null;
			base.Dispose();
		}
	}
}
