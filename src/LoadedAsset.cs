/*
 * Holds a loaded asset object together with its name and type.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class  LoadedAsset
    {
        public string name;
        public Type type;
        public object asset;
    }
}
