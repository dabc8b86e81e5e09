/*
 * Settings screen for sound, language and three push options. Enabling it shows the wait overlay
 * and loads the user's settings from the server. InitSetting copies them into the toggles and the
 * popup. Disabling the screen writes the current toggle and language values back. The select-all
 * toggle sets the three push toggles, and after loading it is updated from them.
 */
using Baccarat.MessageSet;
using UnityEngine;

public class SettingControl : DCObject {

    public UIToggle soundToggle;
    public UILabel languageLable;
    public IPTextPicker languagePicker;
    public UIPopupList languagePopupList;

    public DCAudioControl mainBGAudio;

    public UIToggle selectAllToggle;
    public UIToggle noticeToggle;
    public UIToggle requestFriendToggle;
    public UIToggle receiveChipToggle;

    void OnEnable() {
        GameObjectProvider.Instance.StartupObject( "waitMessage" );
        ServerControl.Instance.InitSettingInfo(InitSetting);
    }

    public void InitSetting(Res_UserGameInfo data) {
        GameObjectProvider.Instance.QuitObject( "waitMessage" );
        if (data == null) return;

        // Any nonzero sound flag turns the toggle on.
        soundToggle.value = data.isSoundOn == 0 ? false : true;

        languagePopupList.value = DCUtility.GetLanguageServerToClient(data.language);

        // The server's push flags are inverted: 0 means the toggle is on, matching the write in
        // OnDisable.
        noticeToggle.value = data.pushNotice == 0 ? true : false;
        requestFriendToggle.value = data.pushBuddy == 0 ? true : false;
        receiveChipToggle.value = data.pushSendChip == 0 ? true : false;

        IsSelectAll();
    }

    public void OnDisable() {
        /*
         *  sound
         *  language
         *  push_notice
         *  push_buddy
         *  push_send_chip
         */
        int soundFlag = soundToggle.value ? 1 : 0;
        // Only the popup value Thai maps to th; every other language is sent as en.
        string lang = languagePopupList.value == "Thai" ? "th" : "en";
        // Inverted again so a checked toggle is stored as 0.
        int noticeFlag =noticeToggle.value ? 0 : 1;
        int buddyFlag = requestFriendToggle.value ? 0 : 1;
        int chipFlag = receiveChipToggle.value ? 0 : 1;

        GameObjectProvider.Instance.StartupObject( "waitMessage" );
        ServerControl.Instance.SetSettingInfo( soundFlag, lang, noticeFlag, buddyFlag, chipFlag );
    }

    public override T GetValue<T>( string arg ) {

        // Only the language key is answered; other keys get default(T).
        if( arg == "language" ) return (T) (object) Localization.language;


        return default( T );
    }

    void LanguageChange() {
        string langVal = languagePicker.CurrentLabelText;

        languageLable.text = langVal;
        // The stored user data and the active localization both take the picker text unchanged.
        GameControl.Instance.userData.language = langVal;
        Localization.language = langVal;


        DCUtility.SoundPop( "WheelAction" );
    }

    public void LanguageChangePopuplist() {
        string langVal = languagePopupList.value;

        GameControl.Instance.userData.language = langVal;
        Localization.language = langVal;

        DCUtility.SoundPop( "WheelAction" );
    }

    public void ButtonActLogout() {

        GameObjectProvider.Instance.InstancePrefabNGUI( "logout" );
    }

    public void ButtonActSound() {

        Debug.Log( "ButtonActSound:" + soundToggle.value );

        // Volume is 1 when sound is on and 0 when it is off.
        GameControl.Instance.musicVolChange( soundToggle.value ? 1 : 0 );
    }

    public void ButtonActSelectAll() {
        bool realVal = true;
        // Turning select-all off clears all three push toggles and turning it on sets them.
        // realVal is always true, so the else-if matches every selected value.
        bool isSelected = selectAllToggle.value;
        if( !isSelected ) {
            noticeToggle.value = false;
            requestFriendToggle.value = false;
            receiveChipToggle.value = false;
        }
        else if( isSelected == realVal ) {
            noticeToggle.value = true;
            requestFriendToggle.value = true;
            receiveChipToggle.value = true;
        }
    }

    public void IsSelectAll() {
        // Mixed states leave select-all unchanged.
        if( noticeToggle.value && requestFriendToggle.value && receiveChipToggle.value ) {
            selectAllToggle.value = true;
        }
        else if( !noticeToggle.value && !requestFriendToggle.value && !receiveChipToggle.value ) {
            selectAllToggle.value = false;
        }
    }
}
