/*
 * A menu cursor that jumps to a screen position passed in through its arguments. Its enter and
 * exit steps finish at once, with no animation.
 */
using ObnoZo;
using ObnoZo.Sts;
using ObnoZo.Time;
using ObnoZo.UI;
using ObnoZo.UI.Menu;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Fensalix.UI.Menu.Test
{
    public class UIMoveCursor : PausableBehaviour, IMenuCursor, IUIElement, ISink
    {
        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            // Only a Vector2 stored under the CursorAnchor key moves the cursor, and the Vector2
            // becomes a position with z set to 0. When GetArg returns false, the position stays as
            // it was.
            if (args.GetArg<Vector2>("CursorAnchor", out var cursorAnchorWindow))
            {
                transform.position = cursorAnchorWindow;
            }
        }


        public UniTask Enter(CancellationToken cancellationToken = default)
        {
            return UniTask.CompletedTask;
        }


        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            return UniTask.CompletedTask;
        }
    }
}
