/*
 * Starts the load of every RData in m_List at once and waits for all of them. It then instantiates
 * their targets through the base Load, disposes the RData entries and removes this component. The
 * overridden InstantiateObject logs each instantiation before and after it happens.
 */
namespace BelmeZa
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class RDataLauncher : AbstractLauncher<RData>
    {
        public override void StartLoading()
        {
            // Called from Awake when m_LoadOnStart is set. A null m_List is treated as empty by
            // LoadRdatas.
            StartCoroutine(LoadRdatas(m_List));
        }

        protected override void Init()
        {
            MyDebug = new LoggerIgloo(typeof(RDataLauncher).ToString());
        }

        /// <summary>
        /// Only a non-empty list reaches Load, so OnLaunched is not raised when there is nothing to
        /// load.
        /// </summary>
        private IEnumerator LoadRdatas(List<RData> aRDatas)
        {
            if (aRDatas != null && aRDatas.Count > 0)
            {
                List<Coroutine> _RoutineList = new List<Coroutine>();
                
                foreach (RData _Res in aRDatas)
                {
                    _RoutineList.Add(_Res.Load());
                }
                
                // All RData loads run together, and their targets are read only after every one
                // has finished.
                yield return MultiRoutine.StartCoroutines(this, _RoutineList.ToArray());
                
                List<Object> _ObjectsToLoad = new List<Object>();
                
                foreach (RData _Res in aRDatas)
                {
                    _ObjectsToLoad.Add(_Res.target);
                }
                
                yield return StartCoroutine(Load(_ObjectsToLoad));
                
                // Disposed only after Load has instantiated every target, since instantiation
                // reads those targets.
                foreach (RData _Res in aRDatas)
                {
                    _Res.Dispose();
                }
            }

            // Removes only this component, not its GameObject, so parented instances stay. This
            // also runs when the list is empty.
            Destroy(this);
        }

        protected override GameObject InstantiateObject(Object aPrefab)
        {
            MyDebug.Log(
                    string.Format("RDataLauncher - instantiating {0}", aPrefab.name),
                    this);
            var _Go = base.InstantiateObject(aPrefab);
            MyDebug.Log(
                    string.Format("RDataLauncher - instantiating {0} Complete!", aPrefab.name),
                    this);

            return _Go;
        }
    }
}
