using UnityEngine;

/// <summary>
/// WebView that shows an avatar thumbnail: the avatar URL with the thumbnail's position and size
/// as URL parameters, adjusted to the screen like the view's margins.
/// </summary>
public class AvatarThumbnailWebView : WebViewObjectAgent
{
	// サムネイルURL
	private string m_avatar_thumbnail_url = string.Empty;
	// 補正後のURL
	private string m_adjust_avatar_thumbnail_url = string.Empty;

	// URLパラメータ(補正後)
	private int m_param_left;
	private int m_param_top;
	private int m_param_width;
	private int m_param_height;
	private int m_param_size;

	public void SetAvatarThumbnailURL(string i_url)
	{
		m_avatar_thumbnail_url = i_url;
	}

	/*! サムネイル表示パラメータ設定
		Takes the values in the base resolution, like SetMarginsAdjustResolutionFromSize, and scales
		them by the margin scale that call set; the page counts in pixels of the device pixel ratio.
	*/
	public void SetAvatarThumbnailURLParameterMarginsAdjust(int i_left, int i_top, int i_width, int i_height, int i_size)
	{
		float scale = m_margin_adj_scale / m_device_pixel_ratio;
		m_param_left	= (int)((float)i_left * scale);
		m_param_top		= (int)((float)i_top * scale);
		m_param_width	= (int)((float)i_width * scale);
		m_param_height	= (int)((float)i_height * scale);
		m_param_size	= (int)((float)i_size * scale);
	}

	public void SetupAdjustAvatarThumbnailURL()
	{
		string separator = m_avatar_thumbnail_url.Contains("?") ? "&" : "?";
		m_adjust_avatar_thumbnail_url = m_avatar_thumbnail_url + separator
			+ "left=" + m_param_left
			+ "&top=" + m_param_top
			+ "&width=" + m_param_width
			+ "&height=" + m_param_height
			+ "&size=" + m_param_size;
	}

	public void LoadAvatarThumbnailURL()
	{
		LoadURL(m_adjust_avatar_thumbnail_url);
	}
}
