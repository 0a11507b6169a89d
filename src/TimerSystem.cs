/*
 * Runs millisecond timers from a single persistent MonoBehaviour. Each frame, Update walks the
 * list and each Timer measures its elapsed time since its UTC start ticks, then fires its periodic
 * or final callback and marks itself complete. Completed timers are released and removed on the
 * next pass, not in the frame they finish. A timer built with a GameObject completes without
 * calling back once that object is destroyed, while one without must be removed explicitly or left
 * to expire. Inst is null until Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 计时器类
/// </summary>
public class TimerSystem : MonoBehaviour{
	private static TimerSystem mInst;
	List<Timer> list = new List<Timer> ();

	public class Timer{
		/// <summary>
		/// UTC ticks at creation or reset; every elapsed time is measured from here.
		/// </summary>
		private long uOffset;

		/// <summary>
		/// Elapsed milliseconds at the last periodic callback, starting near 0.
		/// </summary>
		private int preSec;

		/// <summary>
		/// Elapsed milliseconds at start, normally 0; only surplusTime and ToString read it.
		/// </summary>
		private int offset;

		private bool hasGameObject;

		public int lifeTime;

		public int interval = 1000;

		public Callback<int> intervalCallback;



		public Callback callback;

		public bool isComplete {
			get;
			set;
		}

		/// <summary>
		/// Unity's overloaded == makes a destroyed GameObject compare equal to null, so a bound
		/// timer stops calling back as soon as its object is destroyed.
		/// </summary>
		public bool canCallbak {
			get {
				//如果Timer创建时绑定GameObject时，那么销毁后不触发回调，否则不需要关心GameObject
				return hasGameObject ? (go != null ? true : false) : true;
			}
		}

		/// <summary>
		/// Remaining milliseconds as of the last periodic callback, not the current frame: lifeTime
		/// 5000, offset 0 and preSec 2001 give 2999.
		/// </summary>
		public int surplusTime{
			get{ 
				return lifeTime - preSec + offset;
			}
		}

		public GameObject go;

		public Timer(){
			uOffset = DateTime.UtcNow.Ticks;
			preSec = (int)DateHandle.GetTimeStampMs(uOffset);
			offset = preSec;
		}

		public Timer(GameObject go){
			this.go = go;
			hasGameObject = true;
			uOffset = DateTime.UtcNow.Ticks;
			preSec = (int)DateHandle.GetTimeStampMs(uOffset);
			offset = preSec;
		}

		public void Reset(){
			isComplete = false;
			uOffset = DateTime.UtcNow.Ticks;
			preSec = (int)DateHandle.GetTimeStampMs(uOffset);
			offset = preSec;
		}

		/// <summary>
		/// Restarts the clock and rebinds go, but leaves isComplete, offset and hasGameObject as
		/// they were.
		/// </summary>
		public void Reset(GameObject go){
			this.go = go;
			uOffset = DateTime.UtcNow.Ticks;
			preSec = (int)DateHandle.GetTimeStampMs(uOffset);
		}

		public void OnUpdate(){
			//dispose timer when the bound gameobject is destroyed
			if(!canCallbak){
				OnComplete();
				return;
			}
			// Elapsed milliseconds since uOffset; lifeTime is compared in the same unit.
			int serverTime= (int)DateHandle.GetTimeStampMs(uOffset);
			//如果到时间了，执行一次完成方法并完成Timer
			if(serverTime>=lifeTime){
				if(canCallbak)
				{
					if(callback!=null){
						callback();
					}
				}
				OnComplete();
			}else{
				//否则执行进行时方法
				Interval(serverTime);
			}
		}

		/// <summary>
		/// 执行进行时方法
		/// </summary>
		/// <param name="data">Data.</param>
		protected void Interval(int data){
			if(intervalCallback != null){                                                                          
				// Fires only when strictly more than interval ms have passed since the last
				// firing, and reports that gap rather than the total. With interval 1000, a frame
				// at 1016 ms calls back with 1016, and the next window starts there.
				int uInterval = data - preSec;
				if(uInterval>interval){
					intervalCallback(uInterval);
					preSec = data;
				}
			}
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear(){
			// Dropping these references lets a destroyed GameObject and captured closures be
			// collected even while the Timer itself is still held.
			go = null;  
			intervalCallback = null;
			callback = null;
		}


		/// <summary>
		/// Closure of callback.
		/// </summary>
		void OnComplete(){
			isComplete = true;
			Clear();
		}

		public override string ToString ()
		{
			return string.Format ("[Timer: offset={0}, lifeTime={1}, interval={2}, go={3}]", offset, lifeTime, interval, go);
		}
	}


	public static TimerSystem Inst {
		get {
			return mInst;
		}
	}


	/// <summary>
	/// Adds the timer.
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="timer">Timer.</param>
	public Timer AddTimer(Timer timer){
		// A null timer is ignored and returned as null.
		if(timer!=null)
		{
			list.Add (timer);           
		}  
		return timer;
	}

	/// <summary>
	///  不绑定GameObject的计时器，需要手动移除，不然会导致内存溢出.
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="lifeTime">Life time.</param>
	/// <param name="callback">Callback.</param>
	public Timer AddTimer(int lifeTime,Callback callback){
		Timer timer = new Timer ();
		timer.lifeTime = lifeTime;
		timer.callback = callback;
		list.Add (timer);   
		return timer;
	}

	/// <summary>
	/// 当GameObject销毁时释放定时器
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="go">Go.</param>
	/// <param name="lifeTime">Life time.</param>
	/// <param name="callback">Callback.</param>
	public Timer AddTimer(GameObject go,int lifeTime,Callback callback){
		Timer timer = new Timer (go);
		timer.lifeTime = lifeTime;
		timer.callback = callback;
		list.Add (timer);   
		return timer;
	}


	/// <summary>
	/// 不绑定GameObject的计时器，需要手动移除，不然会导致内存溢出.
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="lifeTime">Life time.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="interval">Interval.</param>
	public Timer AddTimer(int lifeTime,Callback callback,Callback<int> interval){
		Timer timer = new Timer ();
		timer.lifeTime = lifeTime;
		timer.intervalCallback = interval;
		timer.callback = callback;
		list.Add (timer);   
		return timer;
	}

	/// <summary>
	/// Remove the specified timer.
	/// </summary>
	/// <returns>The remove.</returns>
	/// <param name="timer">Timer.</param>
	public bool Remove(Timer timer){
		// Returns false when the timer was never added or was already removed after completing.
		if(list.Contains(timer)){
			list.Remove(timer);
			return true;
		}
		return false;
	}


	/// <summary>
	/// Removes all.
	/// </summary>
	public void RemoveAll(){
		list.Clear ();
	}

	void Awake(){
		// Keeps the timer host alive across scene loads, so running timers survive scene changes.
		GameObject.DontDestroyOnLoad (this);
		mInst = this;
	}

	void Update () {
		UpdateTimer();
	}

	void UpdateTimer(){
		int i=0;
		// The index advances only when nothing was removed, so the element that shifts into slot i
		// is not skipped.
		while(i < list.Count){
			if (list [i].isComplete) {
				list [i].Clear ();
				list.RemoveAt (i);
			} else {
				list [i].OnUpdate ();
				i += 1;
			}
		}
	} 
}
