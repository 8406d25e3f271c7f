/*
 * Expands a received view model into arguments and pushes them to the sinks below this transform;
 * when swallowing is allowed, descent stops at children that have sinks.
 */
using ObnoZo.Sts;
using UnityEngine;

namespace ObnoZo.Sts
{
    public class ViewModelSink : SingleTypeSinkBase<IViewModel>
    {
        [SerializeField] bool m_AllowsToSwallow = true;
        Transform _transform = null;

        protected override void Receive(IViewModel value)
        {
            if (_transform == null) _transform = transform;

            var args = value.ExposeArgs();

            CascadeSink.CascadeReceive(args, _transform, m_AllowsToSwallow);
        }
    }
}
