/*
 * Serializable save section that holds only an IAPHistory, created empty by default.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;

[Serializable]
public class IAPData : BaseData
{
    public IAPHistory IAPHistory = new IAPHistory();
}
