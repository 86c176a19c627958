/*
 * Builds a scrolling, three-column window of item buttons for one inventory group and handles
 * choosing and buying from it. The buttons are drawn by a separate orthographic camera placed far
 * above the scene. Configure (or Start, when a test group is set) waits for
 * WindowAnimationComplete, plays the unpack clip, and builds the camera, trims and viewport.
 * RevealButtons then lays out the buttons through AddButton and marks the equipped item. While the
 * menu is active, FixedUpdate moves the camera with the intermission input velocity, keeps the
 * scroll bar in step and updates the purchase button whenever the global selection changes.
 * ConfirmPurchase passes the selection to the return script, spends credits and removes the window
 * through ClearCamera.
 */
using UnityEngine;
using System.Collections;

public class HudWindowMenuGenerate : MonoBehaviour {
	
	//put in a singleton
	private static HudWindowMenuGenerate cont;

    //button prefab
    public Transform buttonPrefab;
    //button size
    public Vector2 buttonSize;
    //purchase button
    public Renderer purchaseButtonRenderer;
    /// <summary>
    /// CompareValue swaps these textures onto the purchase button, one for each of its three
    /// states.
    /// </summary>
    public Texture purchaseButtonPurchase;
    public Texture purchaseButtonAlreadyOwned;
    public Texture purchaseButtonTooExpensive;

    //the spawn position
    public Transform setLeft;
    public Transform setTop;
    public Transform setWidth;
    public Transform setHeight;
    //animation
    public Animation animationMesh;
    //scroll bar
    public Transform scrollBarTop;
    public Transform scrollBarBottom;
    public Transform scrollBarCurrent;
    //window trim
    public Transform windowTrim;

    //for testing purposes
    public string testGroup;
    public string testPrefTag;

    //return script
    public MonoBehaviour returnScript;
    public string returnScriptMethod;

    /// <summary>
    /// After a successful purchase, the Trigger coroutine is started on each of these scripts, once
    /// the window is gone.
    /// </summary>
    public MonoBehaviour[] triggerOnPurchaseConfirm;

    //new camera
	[HideInInspector] public GameObject newCamera;
    //for cleaning it up
    GameObject cameraGroup;

    //for selecting this button it isn't actually registered as the current inventory slot
    InventoryController currentPurchase;
    //menu active
    [HideInInspector] public bool menuActive;

    //for checking the y coordinate of the versions
    [HideInInspector] public float topYScreenSpace;
    [HideInInspector] public float bottomYScreenSpace;
    float yLimitTop;
    float yLimitBottom;

    /// <summary>
    /// WindowAnimationComplete sets this and building the window clears it, so each opening waits
    /// for a fresh call.
    /// </summary>
    bool animationComplete;

    //track all of the buttons
    Vector3 buttonSpawnPos;
    /// <summary>
    /// buttonCountX counts the buttons in the current row and stays between 0 and 2 after each
    /// AddButton.
    /// </summary>
    int buttonCountX;
    int yCount;

    //scroll bar
    bool scrollBarActive;

    //remember top Y and bottom Y
    float topY;
    float bottomY;
	
    //for detecting a change in selection
    InventoryController pastSelection;

    //can we purchase this
    bool canPurchase = true;

    //getters
    public static HudWindowMenuGenerate Instance () {
		// The first call finds and caches the first instance in the scene. If there is none, it
		// logs an error and returns null, and the next call searches again.
		if(!cont){
			cont = FindObjectOfType(typeof (HudWindowMenuGenerate)) as HudWindowMenuGenerate;
			if(!cont)
				Debug.LogError ("No script found!");
		}
		return cont;
	}
	
	public void Start () {
        //check for window rays
        InputTouchLog.Instance().checkWindowRays = true;
        // A window opens by itself only when a test group is set; otherwise it waits for
        // Configure.
        if(!string.IsNullOrEmpty(testGroup))
            StartCoroutine(ConformAndActivateWindow(testGroup, testPrefTag));
	}

    /// <summary>
    /// Stores the callback that ConfirmPurchase later starts as a coroutine by name, passing it the
    /// chosen item. Then it opens the window for the given group and preference tag.
    /// </summary>
    public void Configure(string group, string prefTag, MonoBehaviour rs, string rsm) {
        returnScript = rs;
        returnScriptMethod = rsm;
        StartCoroutine(ConformAndActivateWindow(group, prefTag));
    }

    IEnumerator ConformAndActivateWindow(string group, string prefTag) {
        // Blocks until WindowAnimationComplete has been called, so the window never builds before
        // that signal.
        while(!animationComplete) {yield return null;}
        //go ahead and trigger the animation 
        animationMesh.Play("unpacked");
        yield return new WaitForSeconds(0.2f);
        // If the unpack clip is still playing 0.2 seconds after it starts, this call creates no
        // camera, trims or buttons.
        if(!animationMesh.isPlaying) {
            //complete
            animationComplete = false;
            //create a new camera
            cameraGroup = new GameObject("Window Camera Group");
            newCamera = new GameObject("Window Camera");
            newCamera.transform.parent = cameraGroup.transform;
            newCamera.gameObject.AddComponent<Camera>();
            //overhead in spaaaaaaaaaace
            newCamera.transform.position = new Vector3(0f,100000f,0f);
            newCamera.camera.orthographic = true;
            //black background
            newCamera.camera.backgroundColor = new Color(0f,0f,0f);

            //add the top trim
            Transform trimSet = Instantiate(windowTrim, Vector3.zero, Quaternion.identity) as Transform;
            HudPlace trimHudSet = trimSet.GetComponent("HudPlace") as HudPlace;
            trimHudSet.forceCameraOnManualPlacement = newCamera.camera;
            trimHudSet.offset = new Vector2(0.5f,1f);
            trimHudSet.Trigger();
            trimSet.parent = newCamera.transform;
            //add the bottom trim
            trimSet = Instantiate(windowTrim, Vector3.zero, Quaternion.identity) as Transform;
            trimHudSet = trimSet.GetComponent("HudPlace") as HudPlace;
            trimHudSet.forceCameraOnManualPlacement = newCamera.camera;
            trimHudSet.offset = new Vector2(0.5f,0f);
            trimSet.localEulerAngles = new Vector3(0f,0f,180f);
            trimHudSet.Trigger();
            trimSet.parent = newCamera.transform;

            //scale and place this new camera
            float buttonRectX = Global.hudCamera.WorldToScreenPoint(setLeft.position).x / newCamera.camera.pixelWidth;
            float buttonRectWidth = (Global.hudCamera.WorldToScreenPoint(setWidth.position).x / newCamera.camera.pixelWidth) - buttonRectX;
            float buttonRectY = Global.hudCamera.WorldToScreenPoint(setTop.position).y / newCamera.camera.pixelHeight;
            float buttonRectHeight = Global.hudCamera.WorldToScreenPoint(setHeight.position).y / newCamera.camera.pixelHeight;

            //remember top and bottom
            topYScreenSpace = Global.hudCamera.WorldToScreenPoint(setTop.position).y;
            bottomYScreenSpace = Global.hudCamera.WorldToScreenPoint(setHeight.position + new Vector3(0,buttonSize.y * 2,0)).y;

            newCamera.camera.rect = new Rect (buttonRectX, buttonRectY, buttonRectWidth, buttonRectHeight);

            //start revealing buttons
            StartCoroutine(RevealButtons(group, prefTag));
        }
    }

    public void WindowAnimationComplete() {
        animationComplete = true;
    }

    //add button
    Transform AddButton(InventoryController contents) {
        // The button is parented to the camera group rather than the camera, so the scrolling
        // camera moves over the buttons while the trims move with it.
        Transform newButton = Instantiate(buttonPrefab, buttonSpawnPos, Quaternion.identity) as Transform;
        //assign settings
        HudButtonCommon bc = newButton.GetComponent("HudButtonCommon") as HudButtonCommon;
        bc.SetInventoryController(contents, true);
        newButton.parent = cameraGroup.transform;
        // Columns sit twice buttonSize.x apart. After the third button, the position wraps to the
        // left column one step, twice buttonSize.y, lower. With buttonSize (1,1) and the camera at
        // x 0, the columns fall at x -2, 0 and 2.
        buttonSpawnPos += new Vector3(buttonSize.x * 2,0,0);
        buttonCountX ++;
        if(buttonCountX > 2) {
            yCount ++;
            buttonCountX = 0;
            buttonSpawnPos = new Vector3(newCamera.transform.position.x - (buttonSize.x * 2), buttonSpawnPos.y - (buttonSize.y * 2), 3);
            // Scrolling and the scroll bar turn on as soon as a row fills, even when no further
            // button follows it.
            scrollBarActive = true;
            scrollBarTop.gameObject.SetActive(true);
            scrollBarCurrent.gameObject.SetActive(true);
            scrollBarBottom.gameObject.SetActive(true);
        }
        return newButton;
    }

    //reveal buttons
    IEnumerator RevealButtons(string group, string prefTag) {
        //pull correct objects from group name
        Transform[] findObjects = GameMasterObjectLookup.Instance().ReturnFromGroupName(group);
        //set inventory controllers
        InventoryController[] items = new InventoryController[findObjects.Length];
        // Each looked-up transform is read for an InventoryController, and items keeps the lookup
        // order, which sets the button order.
        for(int i = 0; i < items.Length; i ++) {
            items[i] = findObjects[i].GetComponent("InventoryController") as InventoryController;
        }
        //remember first index of none, because there may not always be one
        int noneItemIndex = -1;
        //vector 3 for spawn position (must convert to screen coordinates)
        buttonSpawnPos = new Vector3 (newCamera.transform.position.x - (buttonSize.x * 2), newCamera.transform.position.y + (buttonSize.y * 2), 3); 
        //test
        topY = buttonSpawnPos.y - (buttonSize.y * 2);
        //add the none first
        for(int i = 0; i < items.Length; i ++) {
            // None items are placed first, whether or not they are unlocked. noneItemIndex keeps
            // the index of the last one found, and that is the only index the second pass skips.
            if(items[i].isNoneItem) {
                Transform newButton = AddButton(items[i]);
                //remember
                noneItemIndex = i;
                // Highlights the button whose object name matches the equipped item for this tag,
                // and both primary tags compare against the same primary weapon. The match becomes
                // the global selection and currentPurchase, which CompareValue treats as already
                // owned.
                if(((prefTag == "WEAPON_PRIMARY_LEFT" || prefTag == "WEAPON_PRIMARY_RIGHT") && items[i].transform.name == GameUserState.Instance().WeaponPrimary.name) 
                    || (prefTag == "WEAPON_SUPPORT" && items[i].transform.name == GameUserState.Instance().WeaponSupport.name)
                    || (prefTag == "WEAPON_SECONDARY" && items[i].transform.name == GameUserState.Instance().WeaponSecondary.name)
                    || (prefTag == "SKIN_MAIN" && items[i].transform.name == GameUserState.Instance().ShipSkin.name)) {
                    HudButtonCommon bc = newButton.GetComponent("HudButtonCommon") as HudButtonCommon;
                    bc.SetSelectionDisplay(true, false);
                    Global.inventoryIndex.currentInventorySelected = items[i];
                    currentPurchase = items[i];
                }
            }
        }
        //loop through buttons and display if unlocked
        for(int i = 0; i < items.Length; i ++) {
            if(noneItemIndex == i) continue;
            // Any other item gets a button only when the user state reports it unlocked.
            if(GameUserState.Instance().ItemIsUnlocked(items[i].transform)) {
                Transform newButton = AddButton(items[i]);
                if(((prefTag == "WEAPON_PRIMARY_LEFT" || prefTag == "WEAPON_PRIMARY_RIGHT") && items[i].transform.name == GameUserState.Instance().WeaponPrimary.name) 
                    || (prefTag == "WEAPON_SUPPORT" && items[i].transform.name == GameUserState.Instance().WeaponSupport.name)
                    || (prefTag == "WEAPON_SECONDARY" && items[i].transform.name == GameUserState.Instance().WeaponSecondary.name)
                    || (prefTag == "SKIN_MAIN" && items[i].transform.name == GameUserState.Instance().ShipSkin.name)) {
                    HudButtonCommon bc = newButton.GetComponent("HudButtonCommon") as HudButtonCommon;
                    bc.SetSelectionDisplay(true, false);
                    Global.inventoryIndex.currentInventorySelected = items[i];
                    currentPurchase = items[i];
                }
            }
        }
        //last
        bottomY = buttonSpawnPos.y;
        //prevent accidental scolling
        yield return new WaitForSeconds(0.02f);
        // menuActive gates the selection checks and scroll bar updates in FixedUpdate, while
        // camera scrolling depends only on scrollBarActive.
        menuActive = true;
    }

    //scroll bar
    void CalculateScrollBarPosition() {
        if(newCamera) {
            // Maps the camera height to 0 at topY and 1 at bottomY. Mathf.Lerp clamps that value
            // and keeps the handle 0.1 inside each end of the bar. With topY 100000, bottomY 99996
            // and the camera at 99998, calc is 0.5 and the handle sits midway.
            float calc = (newCamera.transform.position.y - topY) / (bottomY - topY);
            if(scrollBarTop != null && scrollBarBottom != null && scrollBarCurrent != null) {
                scrollBarCurrent.position = new Vector3(scrollBarCurrent.position.x, Mathf.Lerp(scrollBarTop.position.y - 0.1f, scrollBarBottom.position.y + 0.1f, calc), scrollBarCurrent.position.z);
            }
        }
    }

    //check for selection
    void CheckForSelectionChange() {
        //check current inventory selection
        if(Global.inventoryIndex.currentInventorySelected != pastSelection) {
            //remember
            pastSelection = Global.inventoryIndex.currentInventorySelected;
            //compare for purchase
            CompareValue();
        }
    }

    void FixedUpdate () {
        //run stuff if we need to
        if(menuActive) {
            //check scrollbar
            if(scrollBarActive) CalculateScrollBarPosition();
            //check menu selection
            CheckForSelectionChange();
        }
        //scroll
        if(scrollBarActive) {
            // Each fixed step moves the camera against the vertical input velocity, scaled by 0.1.
            if(newCamera) {
                //input
                newCamera.transform.position = newCamera.transform.position + new Vector3(0, -MenuIntermissionController.Instance().inputVelocity.y * 0.1f, 0);
                //clamp
                if(newCamera.transform.position.y < bottomY) {
                    // The limits are soft: input can push the camera past them, and each step then
                    // closes 15 times the step length of the gap, or 30% at a 0.02 s step. topY is
                    // the camera's starting height, and bottomY is the row after the last button.
                    newCamera.transform.position = new Vector3(newCamera.transform.position.x, Mathf.Lerp (newCamera.transform.position.y, bottomY, 15 * Time.deltaTime), newCamera.transform.position.z);
                } else if (newCamera.transform.position.y > topY) {
                    newCamera.transform.position = new Vector3(newCamera.transform.position.x, Mathf.Lerp (newCamera.transform.position.y, topY, 15f * Time.deltaTime), newCamera.transform.position.z);
                }
            }
        }
    }

    //clear
    public void ClearCamera() {
        // Destroying the group removes the window camera, both trims and every button, since all
        // of them sit under it. Window raycasts are switched off only when a group existed.
        if(cameraGroup) {
            Destroy(cameraGroup);
            menuActive = false;
            InputTouchLog.Instance().checkWindowRays = false;
        }
    }

    //confirm purchase (or equip if we already have it)
    public void ConfirmPurchase() {
        // canPurchase starts true and only CompareValue changes it, when the selection changes.
        if(canPurchase) {
            //spend resources
            returnScript.StartCoroutine(returnScriptMethod, Global.inventoryIndex.currentInventorySelected);
            GameUserState.Instance().SpendCredits(Global.inventoryIndex.currentInventorySelected.itemValue);
            Global.hudCreditsDisplay.RestoreAvailableCredits(true);

            ClearCamera();

            //run afterwards
            for(int i = 0; i < triggerOnPurchaseConfirm.Length; i ++) {
                triggerOnPurchaseConfirm[i].StartCoroutine("Trigger");
            }
        }
    }

    void CompareValue() {
        // currentPurchase, the item equipped when the window opened, counts as owned, and any
        // other item is judged only by price. With 500 saved credits, an item costing 600 is too
        // expensive, but one costing exactly 500 can be bought because the test is strictly
        // greater.
        InventoryController ic = Global.inventoryIndex.currentInventorySelected;
        //if it's owned already, say that
        if(ic == currentPurchase) {
            canPurchase = false;
            purchaseButtonRenderer.material.SetTexture("_MainTex", purchaseButtonAlreadyOwned);
        }
        //too expensive
        else if(ic.itemValue > GameUserState.Instance().SavedCredits) {
            canPurchase = false;
            purchaseButtonRenderer.material.SetTexture("_MainTex", purchaseButtonTooExpensive);
        }
        //if nothing is amiss, say we can purchase
        else {
            canPurchase = true;
            purchaseButtonRenderer.material.SetTexture("_MainTex", purchaseButtonPurchase);
        }
    }
}
