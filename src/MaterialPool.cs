/*
 * Pools copies of a material the same way GameObjPool pools objects. A private copy of the given
 * material serves as template, and up to maxCount copies are made ahead. Spawn pops or creates
 * copies, and Recycle returns them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialPool
{
    protected int mMaxCount;
    protected int mSpawnedCount;

    protected Material mTemplete;

    protected Stack<Material> mPool = new Stack<Material>();

    public MaterialPool(Material temp, int maxCount = 0)
    {
        mMaxCount = maxCount;
        mTemplete = InstantiatePoolObj(temp);
        for (int i = 0; i < mMaxCount; i++)
        {
            mPool.Push(InstantiatePoolObj());
        }
    }

    public Material Spawn(bool createIfEmpty = true)
    {
        Material obj = null;
        if (mPool.Count > 0)
        {
            obj = mPool.Pop();
            if (obj == null)
            {
                if (createIfEmpty)
                    obj = InstantiatePoolObj();
            }
            mSpawnedCount++;
        }
        else
        {
            if (createIfEmpty)
            {
                obj = InstantiatePoolObj();
                mSpawnedCount++;
            }
        }
        return obj;
    }

    public bool Recycle(Material obj)
    {
        if (obj == null) return false;

        mSpawnedCount--;
        // With maxCount 0 every recycled material is kept; otherwise a material beyond the cap is
        // destroyed and Recycle returns false.
        if (mPool.Count >= mMaxCount && mMaxCount > 0)
        {
            GameObject.Destroy(obj);
            return false;
        }

        mPool.Push(obj);
        return true;
    }

    public void ClearPool()
    {
        // Materials are destroyed at once here, unlike in GameObjPool; copies still out on loan
        // are not tracked and are left alone.
        Object.Destroy(mTemplete);
        while (mPool.Count > 0)
        {
            Object.Destroy(mPool.Pop());
        }
    }

    private Material InstantiatePoolObj(Material temp)
    {
        return new Material(temp);
    }

    private Material InstantiatePoolObj()
    {
        return new Material(mTemplete);
    }
}
