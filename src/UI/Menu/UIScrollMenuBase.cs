/*
 * Empty component base marked obsolete; it has no fields or behavior.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Cysharp.Threading.Tasks;
using ObnoZo.Input;
using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    [Obsolete]
    public class UIScrollMenuBase : MonoBehaviourEx
    {
    }
}
