/*
 * Abstract contract: derived panels implement Show and Replace(args, isEnable).
 */
using UnityEngine;

public abstract class HeroInfoPanelBase:MonoBehaviour
{
    public abstract void Show();

    public abstract void Replace(string args, bool isEnable);
}
