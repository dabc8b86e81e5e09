/*
 * Fills one chat row from a ChattingData, using the userPic-default resource when the user cache
 * has no picture and "..." when the name is empty.
 */
using UnityEngine;

public class ChattingEntity : MonoBehaviour {

	public UITexture iconTexture;
	public	UILabel	nameLabel;
	public	UILabel	messageLabel;
	
	public	void	InitEntity(ChattingData chattingData)
	{
		Texture		userTexture	=	UserInfoCache.GetUserPicture(chattingData.userID);
		
		iconTexture.mainTexture	=	userTexture == null ? Resources.Load("userPic-default",typeof(Texture)) as Texture : userTexture;
		
		nameLabel.text	=	string.IsNullOrEmpty(chattingData.userName) ? "..." : chattingData.userName;
		messageLabel.text = chattingData.message;
	}
}
