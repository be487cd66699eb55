/*
 * Shared base for guild screen components: it enables, hides or greys out buttons by switching
 * their child UISprite and BoxCollider, and it declares the list and button hooks that each
 * subclass implements.
 */
using UnityEngine;

public abstract class UIGuildBase : MonoBehaviour {
		/// <summary>
		/// A hidden sprite overrides the request, so i_valid true with a disabled child sprite
		/// still disables the collider. A button without a BoxCollider is left unchanged.
		/// </summary>
		protected void SetValidButton(GameObject i_button, bool i_valid) {
				// スプライトが非表示であった場合（ギルドに非加入時）は常に無効
				if (i_valid) {
						UISprite sprite = i_button.GetComponentInChildren<UISprite>();
						if (null != sprite) {
								if (false == sprite.enabled) {
										i_valid = false;
								}
						}
				}

				// BOXを有効無効に設定
				BoxCollider box = i_button.GetComponent("BoxCollider") as BoxCollider;
				if (null != box) {
						box.enabled = i_valid;
				}
		}

		/// <summary>
		/// The collider follows the visibility, so a hidden button is also not clickable.
		/// </summary>
		protected void SetVisibleButton(GameObject i_button, bool i_valid) {
				UISprite sprite = i_button.GetComponentInChildren<UISprite>();
				if (null != sprite) {
						sprite.enabled = i_valid;
				}
				SetValidButton(i_button, i_valid);
		}

		/// <summary>
		/// Only the tint changes: 0.5 grey when invalid or hidden, white otherwise. Colliders are
		/// not touched, and a button without a sprite is left as is.
		/// </summary>
		protected void SetValidButtonColor(GameObject i_button, bool i_valid) {
				UISprite sprite = i_button.GetComponentInChildren<UISprite>();
				if (null != sprite) {
						// スプライトが非表示であった場合（ギルドに非加入時）は常に無効
						if (i_valid) {
								if (null != sprite) {
										if (false == sprite.enabled) {
												i_valid = false;
										}
								}
						}
				
						// BOXを有効無効に設定
						if (false == i_valid) {
							sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						} else {
							sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						}
				}
		}

		public abstract void Initialize();
		public abstract void DeleteList();
		/// <summary>
		/// Click the list.
		/// 戻り値はコードを参照
		/// </summary>
		/// <param name="i_obj">clicked object</param>
		public abstract int ClickList(GameObject i_obj);
		public abstract void ButtonDisabled();
		public abstract void ButtonEnabled();
}
