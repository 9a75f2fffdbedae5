/// <summary>
/// One weapon's bars in the gun shop, each 0..1.
/// </summary>
[System.Serializable]
public class Statue
{
    public float power;
    public float fireRate;
    public float recoil;
    public float stabilety;
}
