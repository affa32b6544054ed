/*
 * Splits an object into a grid of PieceCount.x by y by z scaled-down copies that fill its original
 * box. The copies share its parent and are laid out by local position and scale. The original is
 * left as it is, and HasCut stops a second cut.
 */
using UnityEngine;

public class CutIntoPieces : MonoBehaviour
{
    public Vector3 PieceCount;

    GameObject _oriGo;
    Vector3 _oriScale;
    Vector3 _toScale;

    [SerializeField]
    public bool HasCut;

    void SetOri()
    {
        _oriGo = gameObject;
        _oriScale = transform.localScale;
    }

    [ContextMenu("Cut")]
    public void Cut()
    {
        if (HasCut) return;
        SetOri();
        // This is set before cloning, so every copy inherits HasCut as true and never cuts itself
        // when it wakes.
        HasCut = true;
        _toScale = new Vector3(transform.localScale.x / PieceCount.x, transform.localScale.y / PieceCount.y, transform.localScale.z / PieceCount.z);

        Vector3 startPos = new Vector3(_oriGo.transform.localPosition.x - _oriScale.x / 2,
                                        _oriGo.transform.localPosition.y - _oriScale.y / 2,
                                        _oriGo.transform.localPosition.z - _oriScale.z / 2);
        // Example: scale 2 per axis and PieceCount 2 give pieces of scale 1, placed at the old
        // centre -0.5 and +0.5 on each axis.
        startPos += _toScale / 2;
        for (int x = 0; x < PieceCount.x; x++)
        {
            for (int y = 0; y < PieceCount.y; y++)
            {
                for (int z = 0; z < PieceCount.z; z++)
                {
                    GameObject go = GameObject.Instantiate(_oriGo,_oriGo.transform.parent);

                    go.transform.localScale = _toScale;
                    // Clones of an inactive original start inactive, so each piece is switched on
                    // here.
                    go.SetActive(true);

                    go.transform.localPosition = startPos + new Vector3(x * _toScale.x,y * _toScale.y,z * _toScale.z);
                }
            }
        }
    }
}
