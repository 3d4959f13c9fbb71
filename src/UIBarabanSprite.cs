using UnityEngine;

/// <summary>
/// UIBarabanSprite - класс, содержащий один спрайт
/// </summary>
public class UIBarabanSprite : UISprite {
    /// <summary>
    /// Внутренняя переменная для хранения информации о спрайте
    /// </summary>
	private MarkInfo m_markInfo;

    /// <summary>
    /// Анимация спецэффекта
    /// </summary>
	private UISpriteAnimation animation;
    /// <summary>
    /// Объект, который содержит в себе объекты анимации: рамка, спецэффект и тп
    /// </summary>
	private GameObject child;
    /// <summary>
    /// Анимация рамки
    /// </summary>
	private UISpriteAnimation frame_animation;
    /// <summary>
    /// Спрайт рамки
    /// </summary>
	private UISprite frame_sprite;

    /// <summary>
    /// Событие
    /// Вызывает подписку на события анимации бонуса и скаттера, сброс анимации при старте вращения
    /// </summary>
	void Awake() {
		// OnSpinEvent is static, so OnDestroy must unsubscribe, or the event keeps calling
		// destroyed sprites.
		UISlotController.OnSpinEvent += ResetAnimation;
	}

    /// <summary>
    /// Описывает свойства спрайта информацией с маркинга(настройки, анимация)
    /// </summary>
	public MarkInfo markInfo {
		get {
			return m_markInfo;
		}
		// Sprites are recycled while spinning. Resetting first drops the old bonus and scatter
		// subscriptions, so only the current symbol type stays subscribed, and only once.
		set {
			m_markInfo = value;
			//Сброс значения анимации
			ResetAnimation();
			//Если знак - бонус, вешаем событие анимации
			if (m_markInfo.markType == EExtraMarkType.bonus) {
				UISlotController.AnimateBonusEvent += AnimateBonus;
			}
			//Если знак - скаттер, вешаем анимацию
			if (m_markInfo.markType == EExtraMarkType.scatter) {
				UISlotController.AnimateScatterEvent += AnimateScatter;
			}
		}
	}

    /// <summary>
    /// Анимирует спрайт
    /// </summary>
    /// <param name="win_anim">Информация об анимации</param>
	public void Animate(AnimationInfo win_anim) {
		//Анимация рамки выигрыша
		AnimateFrame (win_anim);
		//Делаем эффект нажатия на кнопку
		Vector3 scale = transform.localScale;
		// Grows the sprite to 105% and tweens it back to its scale over 0.4 s.
		transform.localScale = scale * 1.05f;
		TweenScale.Begin (gameObject, 0.4f, scale);
		//Если нет анимации, создаём её и запускаем
		if (animation == null && m_markInfo.animationInfo != null && m_markInfo.animationInfo.atlas != null) {
			CreateAnimation ();
		} else if (animation != null)
			animation.Restart ();
	}

    /// <summary>
    /// Анимирует спрайт
    /// </summary>
	internal void AnimateExtra() {
		CreateAnimation (0, 12);
	}

    /// <summary>
    /// Анимация частиц фейерверка при большом выигрыше
    /// </summary>
	internal void AnimateParticle() {
		GameObject genObj = (GameObject)Instantiate (Resources.Load ("prefabs/firework"));
		genObj.transform.position = transform.position;
		// The firework object is removed after 2 s.
		Destroy (genObj, 2);
	}

    /// <summary>
    /// Анимация рамки
    /// </summary>
	internal void AnimateFrame(AnimationInfo win_anim) {
		if (win_anim == null)
			return;
		//Если нет анимации, создаём её и запускаем
		if (frame_sprite == null) {
			GameObject gFrame = new GameObject("AnimationFrame");
			gFrame.transform.parent = this.transform.parent;
			gFrame.transform.localScale = Vector3.one;
			frame_sprite = gFrame.AddComponent<UISprite> ();
			frame_animation = gFrame.AddComponent<UISpriteAnimation> ();
			frame_animation.usePixelPerfect = false;
			// Fixed 222 unit frame size, since pixel-perfect sizing is turned off.
			frame_animation.transform.localScale = new Vector3(222,222,1);
			frame_animation.looping = false;
		}
		// z + 2 keeps the frame at a different depth from the symbol.
		frame_sprite.transform.localPosition = transform.localPosition + new Vector3 (0, 0, 2);
		frame_sprite.atlas = win_anim.atlas;
		frame_sprite.spriteName = win_anim.sprite;
		frame_sprite.alpha = 1;
		frame_animation.namePrefix = win_anim.prefix; 
		frame_animation.interval = 0;
		frame_animation.framesPerSecond = 8;
		frame_animation.Restart ();
	}

	internal void StopAnimateExtra() {
		if (animation != null)
			Destroy (animation.gameObject);
		spriteName = m_markInfo.spriteName;
	}

    /// <summary>
    /// Анимация бонуса
    /// </summary>
	private void AnimateBonus() {
		//проверяем не потерялся ли барабан со временем
		if (m_markInfo.markType == EExtraMarkType.bonus) {
			CreateAnimation (2, 10);
		}
	}

    /// <summary>
    /// Анимация скаттера
    /// </summary>
	private void AnimateScatter() {
		//проверяем не потерялся ли барабан со временем
		if (m_markInfo.markType == EExtraMarkType.scatter) {
			CreateAnimation (2, 10);
		}
	}

    /// <summary>
    /// Создаёт анимацию по спрайту(находится либо в настройках, либо берётся из базового спрайта)
    /// </summary>
	private void CreateAnimation(int interval = 5, int fps = 10) {
		//Проверка на ненужное создание
		if (animation != null) {
			animation.interval = interval;
			animation.framesPerSecond = fps;
			animation.Restart ();
			return; 
		}

		float delta_y = ThemeManager.get_delta_y_animation (m_markInfo.markType.ToString ());
		//Устанавливаем обычное изображение
		spriteName = m_markInfo.animationInfo.sprite;
		//Создаём объект анимации
		GameObject animationObj = new GameObject ("Animation");
		animationObj.transform.parent = this.transform.parent;
		animationObj.transform.localScale = Vector3.one;
		// Scatter animations sit at z + 1 and the others at z - 1, so they layer differently
		// against the symbol.
		animationObj.transform.localPosition = transform.localPosition + new Vector3(0, delta_y, m_markInfo.markType == EExtraMarkType.scatter ? 1 : -1);
		//Создаём UISprite
		UISprite animationSprite = animationObj.AddComponent<UISprite>();
		animationSprite.atlas = m_markInfo.animationInfo.atlas;
		//Создаём анимацию
		animation = animationObj.AddComponent<UISpriteAnimation>();
		animation.namePrefix = m_markInfo.animationInfo.prefix;
		animation.interval = interval;
		animation.framesPerSecond = fps;
		animation.Restart ();
	}

	/// <summary>
	/// Сброс анимации
	/// </summary>
	private void ResetAnimation() {
		UISlotController.AnimateBonusEvent -= AnimateBonus;
		UISlotController.AnimateScatterEvent -= AnimateScatter;
		if (animation != null)
			Destroy (animation.gameObject);
	}
		
	/// <summary>
	/// Деструктор
	/// </summary>
	void OnDestroy() {
		// These events are static, so the sprite must leave them before it is destroyed.
		UISlotController.AnimateBonusEvent -= AnimateBonus;
		UISlotController.AnimateScatterEvent -= AnimateScatter;
		UISlotController.OnSpinEvent -= ResetAnimation;
	}
}
