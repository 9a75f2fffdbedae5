/*
 * Copies the power, fireRate, recoil and stabilety values of statues[index] into the matching
 * sliders. An index outside the array throws.
 */
using UnityEngine;

public class StatueCtrl : MonoBehaviour
{

	public UISlider  power;
	public UISlider  fireRate;
	public UISlider  recoil;
	public UISlider  stabilety;
	public Statue[]  statues;

	public void UpdateShow(int index)
	{
		power.value = statues[index].power;
		fireRate.value = statues[index].fireRate;
		recoil.value = statues[index].recoil;
		stabilety.value = statues[index].stabilety;
	}
}
