/*
 * Runs a vehicle selection menu that shows one vehicle object at a time, with speed and handling
 * sliders, a price and buy button for locked vehicles, and a color choice applied to shared helmet
 * and body materials. Start restores the saved vehicle index and color from PlayerPrefs, then
 * calls SetVehicle. Browsing and each successful purchase also call SetVehicle to refresh the
 * display and save the index again. A vehicle counts as unlocked when a "VehicleUnlocked" key with
 * its index exists. Purchases spend currency through MenuManager.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class VehicleSelectController : MonoBehaviour
{
    public GameObject BuyButton;
    public GameObject[] _Vehicles;
    public int _VehicleIndex;
    public Slider _TopSpeedSlider, _HandlingSlider;
    public Text PriceText;
    public int[] Prices;
    public GameObject NoText;
    public GameObject WatchAdForCashButton;
    public ToggleGroup ColorToggleGroup;
    public Material MXHelmet, MXBody;

    public float _MaxSpeed = 50f;
    public float _MaxHandling = 50f;

    private void Start()
    {
        // On first run, index 0 is saved and vehicle 0 gets an unlock key, so it never needs
        // buying.
        if (PlayerPrefs.HasKey("VehicleIndex"))
        {
            _VehicleIndex = PlayerPrefs.GetInt("VehicleIndex");
        }
        else
        {
            PlayerPrefs.SetInt("VehicleIndex", 0);
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("VehicleUnlocked0", 0);
            PlayerPrefs.Save();
        }

        // The color defaults to "Red", and texture paths are built from it: "Red" loads
        // Textures/RedHelmet and Textures/RedBody.
        string col = PlayerPrefs.GetString("Color", "Red");
        Texture helmetTexture = Resources.Load("Textures/" + col + "Helmet") as Texture;
        Texture bodyTexture = Resources.Load("Textures/" + col + "Body") as Texture;

        MXHelmet.mainTexture = helmetTexture;
        MXBody.mainTexture = bodyTexture;

        // Only the toggle whose GameObject name matches the saved color is switched back on.
        ColorToggleGroup.SetAllTogglesOff();
        Toggle[] toggles = ColorToggleGroup.GetComponentsInChildren<Toggle>();
        foreach (Toggle toggle in toggles)
        {
            if (toggle.name == col)
            {
                toggle.isOn = true;
                break;
            }
        }

        SetVehicle();
    }

    /// <summary>
    /// For a dir of -1 or +1 the index wraps around: with 3 vehicles, -1 from 0 gives 2 and +1 from
    /// 2 gives 0.
    /// </summary>
    public void VehicleButtonPressed(int dir)
    {
        _VehicleIndex += dir;

        if (_VehicleIndex < 0)
        {
            _VehicleIndex = _Vehicles.Length - 1;
        }
        else if (_VehicleIndex >= _Vehicles.Length)
        {
            _VehicleIndex = 0;
        }
        SetVehicle();
    }
    private void SetVehicle()
    {
        foreach (GameObject go in _Vehicles)
        {
            go.SetActive(false);
        }

        _Vehicles[_VehicleIndex].SetActive(true);

        // The slider values are ratios, so a speed of 25 with _MaxSpeed at 50 gives 0.5; handling
        // is read from inAirRotationSpeed.
        _TopSpeedSlider.value = _Vehicles[_VehicleIndex].GetComponent<Motorcycle_Controller>().speed / _MaxSpeed;
        _HandlingSlider.value = _Vehicles[_VehicleIndex].GetComponent<Motorcycle_Controller>().inAirRotationSpeed / _MaxHandling;

        PlayerPrefs.SetInt("VehicleIndex", _VehicleIndex);
        PlayerPrefs.Save();

        BuyButton.SetActive(false);
        NoText.SetActive(false);
        // Only the key's presence is checked, not its value; NoText flags a locked vehicle the
        // player cannot afford.
        if (!PlayerPrefs.HasKey("VehicleUnlocked" + _VehicleIndex))
        {
            BuyButton.SetActive(true);
            PriceText.text = "$" + Prices[_VehicleIndex];
            if (MenuManager.Instance.Currency < Prices[_VehicleIndex])
            {
                NoText.SetActive(true);
            }
        }
        else
        {
            PriceText.text = string.Empty;
        }


        // The ad-for-cash button appears only while a Chartboost rewarded ad is ready.
        WatchAdForCashButton.SetActive(false);
        if (AdManager.IsRewardedAdReady(RewardedAdNetwork.Chartboost, AdLocation.Default))
        {
            WatchAdForCashButton.SetActive(true);
        }
    }

    public void OnBuyButtonPressed()
    {
        if (MenuManager.Instance.Currency >= Prices[_VehicleIndex])
        {
            MenuManager.Instance.UpdateCurrency(-Prices[_VehicleIndex]);
            // The saved index equals _VehicleIndex, because SetVehicle stored it, so this unlocks
            // the shown vehicle and the refresh below hides the buy button.
            PlayerPrefs.SetInt("VehicleUnlocked" + PlayerPrefs.GetInt("VehicleIndex"), 0);
            PlayerPrefs.Save();

            SetVehicle();
        }
    }

    public void ColorToggle()
    {
        // The first active toggle's name becomes the new color, and that color is saved.
        IEnumerable<Toggle> activeToggles = ColorToggleGroup.ActiveToggles();
        foreach (Toggle toggle in activeToggles)
        {
            Texture helmetTexture = Resources.Load("Textures/" + toggle.name + "Helmet") as Texture;
            Texture bodyTexture = Resources.Load("Textures/" + toggle.name + "Body") as Texture;

            MXHelmet.mainTexture = helmetTexture;
            MXBody.mainTexture = bodyTexture;

            PlayerPrefs.SetString("Color", toggle.name);
            PlayerPrefs.Save();
            break; // Single choice only
        }
    }
}
