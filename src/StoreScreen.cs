/*
 * Runs the in-game store screen. It shows two pack toggle buttons and a set of boost buttons
 * across two tabs, plus live boost counts. SetState hides one tab's buttons and shows the other's,
 * and OnUpdate then moves the appear states to idle. Each purchase handler checks store access and
 * the purchase manager, starts a purchase, pushes a dialog and sets m_waitingOnPurchasing. Unity's
 * Update then polls the purchase manager each frame and rebuilds the pack toggles through
 * SetupButtons when that purchase ends or the manager raises its state flag. All dialogs reuse one
 * GenericDialogBox owned by the UI screen manager, which is reconfigured before each push.
 */
using System;
using UnityEngine;

/// <summary>
/// The store screen, where level packs and consumable boosts can be purchased.
/// It switches between a level pack tab and a boosts tab and shows the owned count of each boost.
/// </summary>
[AddComponentMenu("UI/Screens/Store Screen")]
public class StoreScreen : UIScreen
{
    /// <summary>
    /// Internal statemachine
    /// </summary>
    private enum State
    {
        /// <summary>
        /// The three level-pack states are declared before the three consumable states.
        /// OnScreenStatusChange relies on this order when it tests m_currState &gt;=
        /// ConsumablesFadingOut to tell which tab is showing.
        /// </summary>
        LevelPacksFadingOut,
        LevelPacksButtonsAppear,
        LevelPacksIdle,
        ConsumablesFadingOut,
        ConsumablesButtonsAppear,
        ConsumablesIdle
    }

    /// <summary>
    /// Toggle state 0 offers the pack for sale, 1 marks it owned and 2 marks it unavailable.
    /// SetupButtons picks one of these together with the matching status text.
    /// </summary>
    public CaptionToggleButton m_purchaseLevelPack;
    public SpriteText m_levelPackPurchaseStatusText;
    public CaptionToggleButton m_purchaseInfernoPack;
    public SpriteText m_infernoPurchaseStatusText;
    /// <summary>
    /// Caption of the tab switch. OnBoostsHit sets it to the name of the tab a press would switch
    /// to, not the tab now shown.
    /// </summary>
    public SpriteText m_tabState;
    public CaptionButton m_backButton;

    /// <summary>
    /// Buttons of the boosts tab. HideConsumables and ShowConsumables walk this array, so a boost
    /// button outside it is not hidden or shown with the tab.
    /// </summary>
    public UIButton[] m_boostButtons;
    /// <summary>
    /// Count labels rewritten on every OnUpdate from the inventory manager as "x" followed by the
    /// count, so a count of 3 gives "x3".
    /// </summary>
    public SpriteText m_invincibleQuantity;
    public SpriteText m_magnetQuantity;
    public SpriteText m_forceFieldQuantity;
    public SpriteText m_scrapMultiplierQuantity;

    /// <summary>
    /// Boost chosen in DisplayIPhoneLiteWarning and held until the dialog's BUY button calls
    /// PurchaseTheConsumable.
    /// </summary>
    public PurchaseManager.GameChunk m_tryingToPurchase; 
    

    /// <summary>
    /// fading state
    /// </summary>
    private State m_currState;

    ///////////////////////////////////////////////
    /// UNITY FUNCTIONS ///
    ///////////////////////////////////////////////
    /// 

    private void Start()
    {
        // Runs once before the first frame, so the pack toggles show ownership before any status
        // change or purchase event arrives.
        SetupButtons();
    }

    /// <summary>
    /// Rebuilds both pack toggles from the purchase manager. It is called after each purchase hit,
    /// on Start and whenever the manager reports a state change, so it has to give the same result
    /// when repeated. For the inferno pack, availability is tested first: an unavailable pack shows
    /// state 2 and "Unavailable" whatever HasInfernoPack would return.
    /// </summary>
    public void SetupButtons()
    {
        if (Game.Instance().GetPurchasesManager().HasNormalPack())
        {
            m_purchaseLevelPack.m_button.SetToggleState(1);
            m_levelPackPurchaseStatusText.Text = "Purchased";
        }
        else
        {
            m_purchaseLevelPack.m_button.SetToggleState(0);
            m_levelPackPurchaseStatusText.Text = "BUY!";
        }


        if (Game.Instance().GetPurchasesManager().GetIsChunkAvailableForPurchase(PurchaseManager.GameChunk.eInfernoPack))
        {
            if (Game.Instance().GetPurchasesManager().HasInfernoPack())
            {
                m_purchaseInfernoPack.m_button.SetToggleState(1);
                m_infernoPurchaseStatusText.Text = "Purchased";
            }
            else
            {
                m_purchaseInfernoPack.m_button.SetToggleState(0);
                m_infernoPurchaseStatusText.Text = "BUY!";
            }
        }
        else
        {
            m_purchaseInfernoPack.m_button.SetToggleState(2);
            m_infernoPurchaseStatusText.Text = "Unavailable";
        }
    }

    void HideAll()
    {
        HideLevelPacks();
        HideConsumables();
        m_backButton.Hide(true);
    }

    void HideLevelPacks()
    {
        m_purchaseLevelPack.Hide(true);
        // After hiding, the button's game object and its children are deactivated with
        // SetActiveRecursively. ShowLevelPacks undoes both steps in the opposite order.
        m_purchaseLevelPack.m_button.gameObject.SetActiveRecursively(false);
        m_purchaseInfernoPack.Hide(true);
        m_purchaseInfernoPack.m_button.gameObject.SetActiveRecursively(false);
    }

    void HideConsumables()
    {
        foreach (UIButton boostButton in m_boostButtons)
        {
            boostButton.Hide(true);
            boostButton.gameObject.SetActiveRecursively(false);
        }
    } 

    void ShowAll()
    {
        ShowLevelPacks();
        ShowConsumables();
        m_backButton.Hide(false);
    }

    void ShowLevelPacks()
    {
        // Reactivates the button objects before calling Hide(false), the reverse of the order
        // HideLevelPacks uses.
        m_purchaseLevelPack.m_button.gameObject.SetActiveRecursively(true);
        m_purchaseLevelPack.Hide(false);
        m_purchaseInfernoPack.m_button.gameObject.SetActiveRecursively(true);
        m_purchaseInfernoPack.Hide(false);
    }

    void ShowConsumables()
    {
        foreach (UIButton boostButton in m_boostButtons)
        {
            boostButton.gameObject.SetActiveRecursively(true);
            boostButton.Hide(false);
        }
    }

    /// <summary>
    /// Switches the internal state and shows or hides the tabs accordingly
    /// </summary>
    /// <param name="destState"></param>
    private void SetState(State destState)
    {
        // The state is stored before the switch. The ButtonsAppear states swap which tab's buttons
        // are active, and OnUpdate turns them into the matching idle state on its next call. The
        // FadingOut states hide one tab and then stay as they are, because OnUpdate does nothing
        // for them.
        m_currState = destState;
        switch (destState)
        {
            case State.LevelPacksFadingOut:
                HideLevelPacks();
                break;
            case State.LevelPacksButtonsAppear:
                HideConsumables();
                ShowLevelPacks();
                break;
            case State.LevelPacksIdle:break;
            case State.ConsumablesFadingOut:
                HideConsumables();
                break;
            case State.ConsumablesButtonsAppear:
                HideLevelPacks();
                ShowConsumables();
                break;
            case State.ConsumablesIdle:break;
           
        }
    }

    private void Update()
    {
        // The purchase handlers set this flag. Once the purchase manager stops purchasing, the
        // flag is cleared first, so the refresh and the PopScreen run once per purchase.
        if( m_waitingOnPurchasing && 
            Game.Instance().GetPurchasesManager().IsPurchasing() == false  )
        {
            m_waitingOnPurchasing = false;
            SetupButtons();

            //we also want to pop ourselves back to the title screen
            Game.Instance().GetUIScreenManager().PopScreen();
        }
        // InternalStateUpdated is consumed here. It is reset before SetupButtons, so the toggles
        // are rebuilt once per raise whether or not this screen started the purchase.
        if (Game.Instance().GetPurchasesManager().InternalStateUpdated)
        {
            Game.Instance().GetPurchasesManager().InternalStateUpdated = false;
            SetupButtons();
        }


        //also, we update the back button since it's starring stars
        m_backButton.OnUpdate(Time.deltaTime);
    }

    /// <summary>
    /// The internal per-frame update to this screen.
    /// </summary>
    /// <param name="uiDT">The deltatime (time in seconds since last frame) to use.</param>
    public override void OnUpdate(float uiDT)
    {
        // The base update runs first, then the tab state advances. A ButtonsAppear state lasts
        // only until the next call, because no animation is timed here.
        base.OnUpdate(uiDT);

        switch (m_currState)
        {
            case State.LevelPacksFadingOut: break;
            case State.LevelPacksButtonsAppear:
               
                SetState(State.LevelPacksIdle);
                break;                
            case State.LevelPacksIdle:break;
            case State.ConsumablesFadingOut: break;
            case State.ConsumablesButtonsAppear:
                               
                SetState(State.ConsumablesIdle);
                break;
            case State.ConsumablesIdle:break;           
        }

        // The pack toggles are driven from this update with the UI delta time. The back button is
        // advanced separately in Update with Time.deltaTime.
        m_purchaseLevelPack.OnUpdate(uiDT);
        m_purchaseInfernoPack.OnUpdate(uiDT);

        // Boost counts are re-read on every call, so counts changed elsewhere show up without an
        // explicit refresh.
        m_invincibleQuantity.Text = "x" + Game.Instance().GetInventoryManager().GetItemCount(InventoryItem.EItemType.Invincibility);
        m_magnetQuantity.Text = "x" + Game.Instance().GetInventoryManager().GetItemCount(InventoryItem.EItemType.Magnet);
        m_forceFieldQuantity.Text = "x" + Game.Instance().GetInventoryManager().GetItemCount(InventoryItem.EItemType.ForceFieldBreaker);
        m_scrapMultiplierQuantity.Text = "x" + Game.Instance().GetInventoryManager().GetItemCount(InventoryItem.EItemType.ScrapMultiplier);

    }

    /// <summary>
    /// Respond to the screen status change - if we're on top we restore purchases and show
    /// the level packs, otherwise we hide the tab that is shown.
    /// </summary>
    /// <param name="activeStatus">the screen status, IAmBackOnTop, IGotPoppedOff, SomeoneIsOnTopOfMe or IGotPushedOn</param>
    public override void OnScreenStatusChange(eStatus activeStatus)
    {
        // Both arrival statuses restore purchases and open on the level-pack tab. Only
        // IAmBackOnTop resets the tab caption to "Boosts", which matches the level-pack tab.
        // IGotPushedOn leaves the caption as it was.
        switch (activeStatus)
        {
            case UIScreen.eStatus.IAmBackOnTop:
                Game.Instance().GetStoreKit().RestorePurchases();
                SetState(State.LevelPacksButtonsAppear);
                m_tabState.Text = "Boosts";
                            
                break;
            case UIScreen.eStatus.IGotPushedOn:
                Game.Instance().GetStoreKit().RestorePurchases();
                SetState(State.LevelPacksButtonsAppear);
                break;
            case UIScreen.eStatus.SomeoneOnTopOfMe:
                // Leaving the top hides whichever tab is current. Any consumables state, such as
                // ConsumablesIdle, maps to ConsumablesFadingOut and hides the boost buttons; any
                // level-pack state maps to LevelPacksFadingOut.
                SetState(m_currState >= State.ConsumablesFadingOut ? State.ConsumablesFadingOut : State.LevelPacksFadingOut);
                break;
            case UIScreen.eStatus.IGotPoppedOff:
                SetState(m_currState >= State.ConsumablesFadingOut ? State.ConsumablesFadingOut : State.LevelPacksFadingOut);
                break;
        }
    }

    void BringUpNoConnectionDialog()
    {
        // The generic dialog is one shared instance, so every field it shows is set here before
        // the push, overwriting whatever an earlier dialog left.
        UIScreenManager uiMan = Game.Instance().GetUIScreenManager();
        GenericDialogBox dialog = uiMan.m_genericDialogScreen;
        dialog.SetTitleText("Network Unavailable");
        dialog.SetBodyText("No network connection is available. Please connect to the network for purchases.");
        dialog.SetLayoutType(GenericDialogBox.ButtonLayout.SingleSmall);
        dialog.SetTinting(GenericDialogBox.Tinting.Purchase);
        dialog.SetButton0Delegate(NoNetworkDialogDelegate);

        // Only index 0 gets a caption. With the SingleSmall layout that is the single OK button,
        // whose delegate is NoNetworkDialogDelegate.
        int numButtons = dialog.GetNumButtonsForLayout();
        for (int i = 0; i < numButtons; ++i)
        {
            CaptionButton button = dialog.GetButtonForIndex(i);
            if (i == 0)
            {
                button.m_caption.Text = "OK";
            }
        }
        uiMan.PushScreen(dialog);
    }

    void BringUpConnectingToStoreDialog()
    {
        UIScreenManager uiMan = Game.Instance().GetUIScreenManager();
        GenericDialogBox dialog = uiMan.m_genericDialogScreen;
        dialog.SetTitleText("Connecting...");
        dialog.SetBodyText("Connecting to store for content purchase...");
        // No button is set up, so this dialog offers no reply of its own while the store
        // connection is made.
        dialog.SetLayoutType(GenericDialogBox.ButtonLayout.None);
        dialog.SetTinting(GenericDialogBox.Tinting.Purchase);        
        uiMan.PushScreen(dialog);
    }

    void NoNetworkDialogDelegate(int buttonIndex)
    {
        //do nothing we want the person to own up to the fact they're disconnected
    }

    /// <summary>
    /// respond to the back button being hit
    /// </summary>
    public void OnReturnFromStoreHit()
    {
        // Pops this screen from the manager, then destroys its game object. Unity's Destroy takes
        // effect at the end of the current frame, so the rest of this call still runs.
        Game.Instance().GetUIScreenManager().PopScreen();

        Destroy(gameObject);
    }

    /// <summary>
    /// Acts only while the normal pack is not owned. Without store access the no-connection dialog
    /// is shown. If a purchase is already running, the hit starts nothing. Otherwise the purchase
    /// starts, the connecting dialog is pushed and Update is told to wait. SetupButtons runs in
    /// every case.
    /// </summary>
    public void OnLevelPurchaseHit()
    {
        if (Game.Instance().GetPurchasesManager().HasNormalPack() == false)
        {
            if (Game.Instance().GetStoreKit().CanMakePurchases() == false)
            {
                BringUpNoConnectionDialog();
            }
            else if (Game.Instance().GetPurchasesManager().IsPurchasing() == false &&
                Game.Instance().GetStoreKit().CanMakePurchases())
            {
                Game.Instance().GetPurchasesManager().PurchaseNormalPack();
                BringUpConnectingToStoreDialog();
                m_waitingOnPurchasing = true;
            }
        }
        SetupButtons();
    }

    public void OnInfernoPurchaseHit()
    {
        // An unavailable inferno pack gets a warning dialog whose single OK button has a null
        // delegate. The purchase path below is reached only when the pack is available and not
        // owned.
        if (Game.Instance().GetPurchasesManager().GetIsChunkAvailableForPurchase(PurchaseManager.GameChunk.eInfernoPack) == false)
        {
            UIScreenManager uiMan = Game.Instance().GetUIScreenManager();
            GenericDialogBox dialog = uiMan.m_genericDialogScreen;
            dialog.SetTitleText("Not Available in Lite Version");
            dialog.SetBodyText("The inferno pack is only available for purchase in the full game.");
            dialog.SetLayoutType(GenericDialogBox.ButtonLayout.SingleSmall);
            dialog.GetButtonForIndex(0).m_caption.Text = "OK";
            dialog.SetButton0Delegate(null);
            dialog.SetTinting(GenericDialogBox.Tinting.Warning);
            uiMan.PushScreen(dialog);            
        }
        else if (Game.Instance().GetPurchasesManager().HasInfernoPack() == false)
        {
            if (Game.Instance().GetStoreKit().CanMakePurchases() == false)
            {
                BringUpNoConnectionDialog();
            }
            else if (Game.Instance().GetPurchasesManager().IsPurchasing() == false && 
                     Game.Instance().GetStoreKit().CanMakePurchases())
            {
                Game.Instance().GetPurchasesManager().PurchaseInfernoPack();
                BringUpConnectingToStoreDialog();
                m_waitingOnPurchasing = true;
            }
        }
        SetupButtons();
    }

    /// <summary>
    /// Shared path for all boosts. It makes the same checks as the pack handlers but with no
    /// ownership test, so a boost can be bought again while owned. It also makes no SetupButtons
    /// call.
    /// </summary>
    private void PurchaseConsumable(PurchaseManager.GameChunk whichConsumable)
    {
        if (Game.Instance().GetStoreKit().CanMakePurchases() == false)
        {
            BringUpNoConnectionDialog();
        }
        else if (Game.Instance().GetPurchasesManager().IsPurchasing() == false &&
        Game.Instance().GetStoreKit().CanMakePurchases())
        {
            Game.Instance().GetPurchasesManager().Purchase(whichConsumable);
            BringUpConnectingToStoreDialog();
            m_waitingOnPurchasing = true;
        }        
    }

    public void OnInvincibilityPurchaseHit()
    {
        PurchaseConsumable(PurchaseManager.GameChunk.eInvincibility);
    }

    public void OnForceFieldBreakerPurchaseHit()
    {
        PurchaseConsumable(PurchaseManager.GameChunk.eForceFieldBreaker);
    }

    public void OnMagnetPurchaseHit()
    {
        PurchaseConsumable(PurchaseManager.GameChunk.eMagnetPack);
    }

    public void OnScrapMultiplierPurchaseHit()
    {
        PurchaseConsumable(PurchaseManager.GameChunk.eScrapMultiplier);
    }

    public void OnTenPackPurchaseHit()
    {
        PurchaseConsumable(PurchaseManager.GameChunk.eConsummablesPack);
    }

    /// <summary>
    /// Sets the DisplayedConsumablesPurchaseWarning preference to 1, then builds a two-button
    /// dialog. BUY stores the boost in m_tryingToPurchase and routes through PurchaseTheConsumable;
    /// OK has a null delegate.
    /// </summary>
    public void DisplayIPhoneLiteWarning(PurchaseManager.GameChunk toPurchase)
    {
        PlayerPrefs.SetInt("DisplayedConsumablesPurchaseWarning", 1);
        UIScreenManager uiMan = Game.Instance().GetUIScreenManager();
        GenericDialogBox dialog = uiMan.m_genericDialogScreen;
        dialog.SetTitleText("WARNING");
        dialog.SetBodyText("The boost you are about to purchase will only be usable in this version of the game and wonâ€™t transfer when you upgrade to the Full version.");
        dialog.SetLayoutType(GenericDialogBox.ButtonLayout.TwinSmall);
        CaptionButton button = dialog.GetButtonForIndex(0);
        button.m_caption.Text = "BUY";
        m_tryingToPurchase = toPurchase;
        dialog.SetButton0Delegate(PurchaseTheConsumable);
        button = dialog.GetButtonForIndex(1);
        button.m_caption.Text = "OK";
        dialog.SetButton1Delegate(null);
        dialog.SetTinting(GenericDialogBox.Tinting.Purchase);
        uiMan.PushScreen(dialog);       
    }

    private void PurchaseTheConsumable(int buttonIndex)
    {        
        // Dispatches on the boost saved by DisplayIPhoneLiteWarning and ignores buttonIndex. A
        // chunk with no case here, such as either level pack, does nothing.
        switch (m_tryingToPurchase)
        {
            case PurchaseManager.GameChunk.eForceFieldBreaker:
                OnForceFieldBreakerPurchaseHit();
                break;
            case PurchaseManager.GameChunk.eInvincibility:
                OnInvincibilityPurchaseHit();
                break;
            case PurchaseManager.GameChunk.eMagnetPack:
                OnMagnetPurchaseHit();
                break;
            case PurchaseManager.GameChunk.eScrapMultiplier:
                OnScrapMultiplierPurchaseHit();
                break;
            case PurchaseManager.GameChunk.eConsummablesPack:
                OnTenPackPurchaseHit();
                break;
        }
    }


    public void OnBoostsHit()
    {
        // Either consumables state switches back to level packs. Any other state, including the
        // fading-out ones, opens the boosts tab. Each time, the caption is set to the name of the
        // other tab.
        if (m_currState == State.ConsumablesButtonsAppear ||
            m_currState == State.ConsumablesIdle)
        {
            m_tabState.Text = "Boosts";
            SetState(State.LevelPacksButtonsAppear);
        }
        else
        {
            m_tabState.Text = "Levels";
            SetState(State.ConsumablesButtonsAppear);
        }
    }

    /// <summary>
    /// Set by the purchase handlers after they start a purchase, and cleared by Update when the
    /// purchase manager stops purchasing.
    /// </summary>
    private bool m_waitingOnPurchasing;
}
