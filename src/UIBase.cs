/*
 * Panel base: UIManager calls Init once, then Open and Close on each show.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{

    public virtual void Init(){
    }

    public virtual void Open()
    {
    }

    public virtual void Close()
    {
    }
}
