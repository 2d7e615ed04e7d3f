/*
 * Keeps reusable instances of a prefab: a fixed array made up front plus an extra list that grows
 * on demand. EmptyObject hands out the first instance whose GetState returns false, searching the
 * fixed items before the extras, and instantiates a new extra only when none is free. Instances
 * are never destroyed here; HideAll calls Hide on each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LantaLin.Helper
{
    [Serializable]
    public class ObjectPool<T> where T : MonoBehaviour, ObjectPoolInterface
    {
        public Transform parent;
        public T prefab;
        public T[] Items;
        public List<T> extraItem = new List<T>();
        public int lengthItems;
        private int lengthExtraItem;
        /// <summary>
        /// Loop counter shared by EmptyObject and HideAll; the constructors and Init use their own
        /// local counter.
        /// </summary>
        private int i;
        public ObjectPool(T _item, Transform _parent, int _count)
        {
            Items = new T[_count];
            lengthItems = _count;
            prefab = _item;
            parent = _parent;
            for (int i = 0; i < lengthItems; i++)
            {
                Items[i] = GameObject.Instantiate(prefab, parent);
                // Fixed items are named after the prefab plus their index, so a prefab named
                // Bullet gives Bullet0, Bullet1 and so on; extras keep Unity's default clone name.
                Items[i].name = prefab.name + i.ToString();
            }
        }
        /// <summary>
        /// No prefab is known yet, so the items are made by Init once prefab and parent are set.
        /// </summary>
        public ObjectPool(int _count)
        {
            Items = new T[_count];
            lengthItems = _count;
            // prefab is still null in a new pool, so this loop creates nothing and Items holds
            // nulls until Init runs.
            for (int i = 0; i < lengthItems && prefab != null; i++)
            {
                Items[i] = GameObject.Instantiate(prefab, parent);
                Items[i].name = prefab.name + i.ToString();
            }

        }
        public T EmptyObject
        {
            get
            {
                for (i = 0; i < lengthItems; i++)
                {
                    if (!Items[i].GetState())
                    {
                        return Items[i];
                    }
                }
                for (i = 0; i < lengthExtraItem; i++)
                {
                    if (!extraItem[i].GetState())
                    {
                        return extraItem[i];
                    }
                }
                // The new extra's state is not checked; it is returned as is and counted so that
                // later searches include it.
                T _obj = GameObject.Instantiate(prefab, parent);
                lengthExtraItem++;
                extraItem.Add(_obj);
                return _obj;
            }

        }
        public void HideAll()
        {
            for (i = 0; i < lengthItems; i++)
            {
                Items[i].Hide();
            }
            for (i = 0; i < lengthExtraItem; i++)
            {
                extraItem[i].Hide();
            }
        }

        internal void Init()
        {
            // Rebuilds the fixed array from lengthItems, so prefab and parent must be set first.
            // Earlier fixed items are dropped from the array, not destroyed.
            Items = new T[lengthItems];
            for (int i = 0; i < lengthItems; i++)
            {
                Items[i] = GameObject.Instantiate(prefab, parent);
                Items[i].name = prefab.name + i.ToString();
            }
        }
    }
}
