using System;
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;
namespace ObnoZo.Asset
{
    /// <summary>
    /// バックグラウンドで資産ファイルを順次ロードし、キャッシュするための抽象クラス
    /// </summary>
    public abstract class AssetCacheLoaderBase : MonoBehaviourEx
    {
        /// <summary>
        /// ロード中フレームで１フレーム当たりのロードに使っていい時間[秒]
        /// </summary>
        const float LoadDurationPerFrame = 0.01f;

        /// <summary>
        /// Hides each task's key and asset types so tasks for different dictionaries share one
        /// list.
        /// </summary>
        interface ITask
        {
            void Preload();
        }

        class LoadTask<KeyType, AssetType> : ITask where AssetType : UnityEngine.Object
        {
            AssetCacheDictionary<KeyType, AssetType> m_TargetDictionary;
            readonly KeyType m_Key;

            public LoadTask( AssetCacheDictionary<KeyType, AssetType> dictionary, KeyType key )
            {
                m_TargetDictionary = dictionary;
                m_Key              = key;
            }

            public void Preload()
            {
                m_TargetDictionary.Preload( m_Key );
            }
        }

        /// <summary>
        /// ロード状態
        /// </summary>
        enum State
        {
            Idle,
            Loading,
            Completed
        }

        /// <summary>
        /// このサイクルでキャッシュするデータを登録します。キャッシュしたいデータの数だけ登録してください。
        /// </summary>
        /// <typeparam name="KeyType">区分Typeでenumなどいろいろ</typeparam>
        /// <typeparam name="AssetType">登録したい型</typeparam>
        /// <param name="dictionary">資産を登録する予定の辞書</param>
        /// <param name="key">区分のキー</param>
        protected bool TryAddTask<KeyType, AssetType>( AssetCacheDictionary<KeyType, AssetType> dictionary, KeyType key ) where AssetType : UnityEngine.Object
        {
            if( m_State == State.Completed )
            {
                // Adding tasks is the only place a finished batch's list is cleared.
                m_TaskList.Clear();
                m_State = State.Idle;
            }

            //すでにロードされているかをチェック
            bool isLoaded = dictionary.IsLoaded( key );

            if( isLoaded == false )
            {
                // The same key can be queued twice in one batch; the second Preload finds it
                // cached and does nothing.
                m_TaskList.Add( new LoadTask<KeyType, AssetType>( dictionary, key ) );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the progress stream. With no tasks it emits 1 at once and completes. Otherwise
        /// it emits 0 during this call, before the caller can subscribe, so the stream replays
        /// what it has sent to each new subscriber.
        /// </summary>
        public IObservable<float> StartLoad()
        {
            //タスクがなければ
            if( m_TaskList.Count == 0 )
            {
                //いきなり完了して終了
                m_State         = State.Completed;
                m_ProgressCount = 0;
                m_ProgressSubject = null;
                //完了したよメッセージを返す
                return Observable.Return( 1f );
            }
            else
            {
                //ロード中に切り替え
                m_State = State.Loading;
                m_ProgressCount = 0;
                m_ProgressSubject = new ReplaySubject<float>();
                //最初に0
                m_ProgressSubject.OnNext( 0 );
                //一定時間ごとにロードを進めてくれるやつ
                StartCoroutine( "DoLoadTask" );
                return m_ProgressSubject;
            }
        }

        /// <summary>
        /// Tasks added while this runs join the batch, so the list is walked by index.
        /// Progress is reported only at frame breaks: for example after 30 of 120 tasks it sends
        /// 0.25.
        /// </summary>
        IEnumerator DoLoadTask()
        {
            bool isFirstFrame = true;

            // Real time is used so time scale and pausing do not affect the per-frame budget.
            var time = UnityEngine.Time.realtimeSinceStartup;
            for( int i = 0; i < m_TaskList.Count; ++i )
            {
                //とりあえず１個ずつ入れる
                m_TaskList[i].Preload();
                m_ProgressCount++;

                //経過時間
                var deltaTime = UnityEngine.Time.realtimeSinceStartup - time;

                //一定時間経過したか？
                if( deltaTime >= LoadDurationPerFrame )
                {
                    //経過報告
                    m_ProgressSubject.OnNext( ( float )m_ProgressCount / m_TaskList.Count );

                    isFirstFrame = false;

                    //一旦一時停止
                    yield return null;

                    //最新の時刻を取る
                    time = UnityEngine.Time.realtimeSinceStartup;
                }
            }

            //もし最初のフレームでロードが終わってしまったら１フレーム待つ
            if( isFirstFrame == true )
            {
                yield return null;
            }

            //完了を報告
            m_ProgressSubject.OnNext( 1 );
            //完了
            m_ProgressSubject.OnCompleted();
            // After completion the subject is dropped; the state says Completed until the next
            // TryAddTask.
            m_ProgressSubject = null;

            m_State = State.Completed;
        }

        State m_State;
        int m_ProgressCount;
        ReplaySubject<float> m_ProgressSubject;
        List<ITask> m_TaskList = new();
    }
}
