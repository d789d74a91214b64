/*
 * Game event payload carrying one mail identifier string.
 */
using System;
using Core;
using Facebook.Unity;
using UnityEngine;
using Random = System.Random;
using TMPro;

public class MailEventArgs : GameEventArgs
{
    public string MailId { get; set; }
}
