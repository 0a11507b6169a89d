/*
 * Declares error codes, modes and roles as enums whose members all carry explicit numbers, so
 * reordering or inserting members changes no value.
 */
namespace gcloud_voice
{

    /// <summary>
    /// GCLOUD_VOICE_SUCC is 0 and every other code is a non-zero hex value, grouped by leading
    /// digit 0x1, 0x2, 0x3, 0x5, 0x6, 0x7 and 0x8, each group counting up from 1.
    /// </summary>
    public enum GCloudVoiceErr
    {
        GCLOUD_VOICE_SUCC = 0,
        GCLOUD_VOICE_PARAM_NULL = 0x1001,
        GCLOUD_VOICE_NEED_SETAPPINFO = 0x1002,
        GCLOUD_VOICE_INIT_ERR = 0x1003,
        GCLOUD_VOICE_RECORDING_ERR = 0x1004,
        GCLOUD_VOICE_POLL_BUFF_ERR = 0x1005,
        GCLOUD_VOICE_MODE_STATE_ERR = 0x1006,
        GCLOUD_VOICE_PARAM_INVALID = 0x1007,
        GCLOUD_VOICE_OPENFILE_ERR = 0x1008,
        GCLOUD_VOICE_NEED_INIT = 0x1009,
        GCLOUD_VOICE_ENGINE_ERR = 0x100a,
        GCLOUD_VOICE_POLL_MSG_PARSE_ERR = 0x100b,
        GCLOUD_VOICE_POLL_MSG_NO = 0x100c,

        GCLOUD_VOICE_REALTIME_STATE_ERR = 0x2001,
        GCLOUD_VOICE_JOIN_ERR = 0x2002,
        GCLOUD_VOICE_QUIT_ROOMNAME_ERR = 0x2003,
        GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR = 0x2004,
        GCLOUD_VOICE_CREATE_ROOM_ERR = 0x2005,
        GCLOUD_VOICE_NO_ROOM = 0x2006,
        GCLOUD_VOICE_QUIT_ROOM_ERR = 0x2007,

        GCLOUD_VOICE_AUTHKEY_ERR = 0x3001,
        GCLOUD_VOICE_PATH_ACCESS_ERR = 0x3002,
        GCLOUD_VOICE_PERMISSION_MIC_ERR = 0x3003,
        GCLOUD_VOICE_NEED_AUTHKEY = 0x3004,
        GCLOUD_VOICE_UPLOAD_ERR = 0x3005,
        GCLOUD_VOICE_HTTP_BUSY = 0x3006,
        GCLOUD_VOICE_DOWNLOAD_ERR = 0x3007,
        GCLOUD_VOICE_SPEAKER_ERR = 0x3008,
        GCLOUD_VOICE_TVE_PLAYSOUND_ERR = 0x3009,
        GCLOUD_VOICE_AUTHING = 0x300a,
        GCLOUD_VOICE_LIMIT = 0x300b,

        GCLOUD_VOICE_INTERNAL_TVE_ERR = 0x5001,
        GCLOUD_VOICE_INTERNAL_VISIT_ERR = 0x5002,
        GCLOUD_VOICE_INTERNAL_USED = 0x5003,

        GCLOUD_VOICE_BADSERVER = 0x6001,

        GCLOUD_VOICE_STTING = 0x7001,

        GCLOUD_VOICE_CHANGE_ROLE = 0x8001,

        GCLOUD_VOICE_CHANGING_ROLE = 0x8002,

        GCLOUD_VOICE_NOT_IN_ROOM = 0x8003
    }

    /// <summary>
    /// Values run from 0 through 4 without gaps, so RealTime is also what a default GCloudVoiceMode
    /// holds.
    /// </summary>
    public enum GCloudVoiceMode
    {
        RealTime = 0,
        Messages = 1,
        Translation = 2,
        RSTT = 3,
        HIGHQUALITY = 4
    };

    /// <summary>
    /// Roles start at 1, so a default GCloudVoiceRole value is 0, which matches neither ANCHOR nor
    /// AUDIENCE.
    /// </summary>
    public enum GCloudVoiceRole
    {
        ANCHOR = 1,
        AUDIENCE = 2
    };

}
