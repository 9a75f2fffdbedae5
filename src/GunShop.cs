/*
 * Runs the gun shop screen. Awake hooks the five NGUI buttons to their handlers and takes the
 * shared CommonUIManager from Singleton, and Start opens on the weapon in Global.weaponIndex.
 * Coins and purchases are kept in PlayerPrefs as "Coin" and as "Weapon" plus the weapon's id. A
 * purchase goes through a message box: the coins are spent only in its callback, once the box
 * answers Buy. The arrows wrap the index through Data.weaponList, and the weapons array of models
 * follows the same order.
 */
using UnityEngine;

public class GunShop : MonoBehaviour
{
    public GameObject _leftBtn;
    public GameObject _rightBtn;
    public GameObject _buyBtn;
    public GameObject _playBtn;
    public GameObject _backBtn;

    public UILabel _nameLbl;
    public UILabel _describeLbl;
    public UILabel _priceLbl;
    public UILabel _coinLbl;

    // One model per weapon, in Data.weaponList's order; only the shown one is active.
    public WeaponItem[] weapons;
    public StatueCtrl statueCtrl;

    private CommonUIManager commonUIManager;

    void Awake()
    {
        UIEventListener.Get(_leftBtn).onClick = this.OnLeftClick;
        UIEventListener.Get(_rightBtn).onClick = this.OnRightClick;
        UIEventListener.Get(_buyBtn).onClick = this.OnBuyClick;
        UIEventListener.Get(_playBtn).onClick = this.OnPlayClick;
        UIEventListener.Get(_backBtn).onClick = this.OnBackClick;

        commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
    }

    void Start()
    {
        ShowWeapon(Global.weaponIndex);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(Global.startPage);
        }
    }

    void ShowWeapon(int index)
    {
        // The global choice is written at once, so the weapon in view stays selected after Back or
        // Escape, even when it is not owned.
        Global.weaponIndex = index;
        Global.CurWeapon = Data.weaponList[index];
        _nameLbl.text = Global.CurWeapon.name;
        _describeLbl.text = Global.CurWeapon.describe;
        _priceLbl.text = Global.CurWeapon.sellPrice.ToString();
        _coinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].gameObject.SetActive(i == index);
        }
        statueCtrl.UpdateShow(index);
    }

    /// <summary>
    /// A weapon is owned when it is free or has been bought.
    /// </summary>
    public static bool IsOwned(Weapon weapon)
    {
        // A weapon with id 3 and a price of 500 counts as owned only once PlayerPrefs holds 1
        // under Weapon3.
        return weapon.sellPrice == 0 || PlayerPrefs.GetInt("Weapon" + weapon.id, 0) == 1;
    }

    // The arrows wrap around from the last weapon to the first and back.
    void OnLeftClick(GameObject go)
    {
        // Adding Count before the modulo keeps the index from going negative: with five weapons,
        // index 0 gives (0 + 5 - 1) % 5 = 4.
        ShowWeapon((Global.weaponIndex + Data.weaponList.Count - 1) % Data.weaponList.Count);
    }

    void OnRightClick(GameObject go)
    {
        ShowWeapon((Global.weaponIndex + 1) % Data.weaponList.Count);
    }

    void OnBuyClick(GameObject go)
    {
        if (!IsOwned(Global.CurWeapon))
        {
            commonUIManager.ShowMessageBox(Global.BuyGunTitle, Global.BuyGunTip, MessageBox.Style.OnlyBuy, this.RecieveMessageBoxCallBack);
        }
    }

    void RecieveMessageBoxCallBack(MessageBox.Result result)
    {
        switch (result)
        {
            case MessageBox.Result.Buy:
                BuyWeapon();
                break;
            // OK comes from the OnlyOK tip about missing coins and needs no action.
            case MessageBox.Result.OK:
                break;
        }
    }

    void BuyWeapon()
    {
        // Coins are spent only when they cover the whole price.
        if (PlayerPrefs.GetInt("Coin", 0) >= Global.CurWeapon.sellPrice)
        {
            // Coin is read again and stored less the price: 1200 coins and a price of 500 leave
            // 700.
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) - Global.CurWeapon.sellPrice);
            PlayerPrefs.SetInt("Weapon" + Global.CurWeapon.id, 1);
            _coinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
        }
        else
        {
            commonUIManager.ShowMessageBox("Tip", "You Have No Enough Coins", MessageBox.Style.OnlyOK, this.RecieveMessageBoxCallBack);
        }
    }

    void OnPlayClick(GameObject go)
    {
        if (IsOwned(Global.CurWeapon))
        {
            // Play does nothing while the weapon in view is not owned.
            Application.LoadLevel(Global.selectLevel);
        }
    }

    void OnBackClick(GameObject go)
    {
        Application.LoadLevel(Global.startPage);
    }
}
