// Stand-in for the GCloudVoice SDK's IGCloudVoice and GCloudVoiceEngine: accepts the calls, keeps room/mic/speaker state, reports completions on Poll.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace gcloud_voice
{
	public abstract class IGCloudVoice
	{
		public enum GCloudVoiceCompleteCode { GV_ON_JOINROOM_SUCC = 1, GV_ON_QUITROOM_SUCC = 6 }
		public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		public delegate void QuitRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		public abstract event JoinRoomCompleteHandler OnJoinRoomComplete;
		public abstract event QuitRoomCompleteHandler OnQuitRoomComplete;

		public abstract int SetAppInfo(string appID, string appKey, string openID);
		public abstract int Init();
		public abstract int SetMode(GCloudVoiceMode mode);
		public abstract int Poll();
		public abstract int JoinTeamRoom(string roomName, int msTimeout);
		public abstract int QuitRoom(string roomName, int msTimeout);
		public abstract int OpenMic();
		public abstract int CloseMic();
		public abstract int OpenSpeaker();
		public abstract int CloseSpeaker();
	}

	public class GCloudVoiceEngine : IGCloudVoice
	{
		string appID, room;
		bool inited, mic, speaker;
		GCloudVoiceMode mode = GCloudVoiceMode.RealTime;
		readonly Queue<Action> completions = new Queue<Action>();

		public override event JoinRoomCompleteHandler OnJoinRoomComplete;
		public override event QuitRoomCompleteHandler OnQuitRoomComplete;

		static int Code(GCloudVoiceErr e) { return (int)e; }

		public override int SetAppInfo(string appID, string appKey, string openID)
		{
			if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(openID)) return Code(GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL);
			this.appID = appID;
			return 0;
		}

		public override int Init()
		{
			if (appID == null) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_SETAPPINFO);
			inited = true;
			return 0;
		}

		public override int SetMode(GCloudVoiceMode mode)
		{
			if (!inited) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT);
			this.mode = mode;
			return 0;
		}

		public override int Poll()
		{
			if (!inited) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT);
			while (completions.Count > 0) completions.Dequeue()();
			return 0;
		}

		public override int JoinTeamRoom(string roomName, int msTimeout)
		{
			if (!inited) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT);
			if (mode != GCloudVoiceMode.RealTime) return Code(GCloudVoiceErr.GCLOUD_VOICE_MODE_STATE_ERR);
			if (string.IsNullOrEmpty(roomName)) return Code(GCloudVoiceErr.GCLOUD_VOICE_PARAM_INVALID);
			if (room != null) return Code(GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR);
			// msTimeout is ignored here, and the join always succeeds on the next Poll with member
			// ID 0, whereas the SDK's join can fail or time out and reports the room member ID it
			// assigned.
			room = roomName;
			completions.Enqueue(() =>
			{
				Debug.Log("GCloudVoice: joined team room " + roomName);
				if (OnJoinRoomComplete != null) OnJoinRoomComplete(GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, roomName, 0);
			});
			return 0;
		}

		public override int QuitRoom(string roomName, int msTimeout)
		{
			if (!inited) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT);
			if (room == null || room != roomName) return Code(GCloudVoiceErr.GCLOUD_VOICE_QUIT_ROOMNAME_ERR);
			room = null;
			mic = speaker = false;
			completions.Enqueue(() =>
			{
				Debug.Log("GCloudVoice: left team room " + roomName);
				if (OnQuitRoomComplete != null) OnQuitRoomComplete(GCloudVoiceCompleteCode.GV_ON_QUITROOM_SUCC, roomName, 0);
			});
			return 0;
		}

		int Switch(ref bool state, bool on)
		{
			if (!inited) return Code(GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT);
			if (room == null) return Code(GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR);
			state = on;
			return 0;
		}

		public override int OpenMic() { return Switch(ref mic, true); }
		public override int CloseMic() { return Switch(ref mic, false); }
		public override int OpenSpeaker() { return Switch(ref speaker, true); }
		public override int CloseSpeaker() { return Switch(ref speaker, false); }
	}
}
