using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// UIBaraban - класс реализующий поведение одного барабана
/// </summary>
public class UIBaraban : MonoBehaviour {
    /// <summary>
    /// ERotationMode - возможные режимы эмуляции вращения. 
    /// start_rotation - в начале вращения, rotation - основной цикл вращения, stop_rotation - финальный этап
    /// </summary>
	internal enum ERotationMode {
		start_rotation, rotation, stop_rotation
	}

    /// <summary>
    /// Пользовательский делегат для обработки события остановки вращения барабана
    /// </summary>
	public delegate void EventBaraban(UIBaraban baraban);
    /// <summary>
    /// Событие остановки вращения барабана
    /// </summary>
	public static event EventBaraban OnBarababanStop;

    /// <summary>
    /// Id барабана
    /// </summary>
	public int id;
    /// <summary>
    /// Размер видимой области барабана, без учёта прокрутки
    /// </summary>
	public Vector2 visible_size = Vector2.one;
    /// <summary>
    /// Количество видимых спрайтов в барабане
    /// </summary>
	public int sprite_count = 3;
    /// <summary>
    /// Список объектов, содержащий спрайты барабана
    /// </summary>
	private List<MarkInfo> marksList = new List<MarkInfo>();
    /// <summary>
    /// Результат вращения - спрайты, которые видны слотомахинисту после остановки вращения 
    /// </summary>
	private List<MarkInfo> marksResult = new List<MarkInfo>();
    /// <summary>
    /// Список видимых спрайтов 
    /// </summary>
	private List<UIBarabanSprite> spriteList = new List<UIBarabanSprite>();

    /// <summary>
    /// Видимая область барабана, рассчитывается на старте
    /// </summary>
	internal Rect visible_rect = new Rect();
    /// <summary>
    /// Начальное положение последнего спрайта в барабане
    /// </summary>
	internal Vector3 start_position = Vector3.zero;
    /// <summary>
    /// Конечное положение первого спрайта в барабане
    /// </summary>
	internal Vector3 finish_position = Vector3.zero;
    /// <summary>
    /// Смещение, рассчитанное на предыдущем кадре
    /// </summary>
	internal Vector3 last_delta_position = Vector3.zero;
    /// <summary>
    /// Направление вращения барабана(вниз, вверх, в лево, в право)
    /// </summary>
	public ERotateDirection rotateDirection;
    /// <summary>
    /// Текущий спрайт в списке
    /// </summary>
	private int currentMarkInList;
    /// <summary>
    /// Текущий режим вращения
    /// </summary>
	internal ERotationMode rotationMode = ERotationMode.rotation;
    /// <summary>
    /// Значение обратного хода(когда сворачивается резиночка)
    /// </summary>
	private float backRotationDelta = 30;
    /// <summary>
    /// Скорость вращения
    /// </summary>
	internal float speed_rotation = 2200;
    /// <summary>
    /// Может ли остановиться
    /// </summary>
	private bool canStop = true;
    /// <summary>
    /// Фаза вращения
    /// </summary>
	private float time_rotation = 0;
    /// <summary>
    /// Последняя позиция барабана
    /// </summary>
	private float last_pos = 0;

	/// <summary>
	/// Получить список спрайтов, который есть считать результатом вращения
	/// </summary>
	/// <returns>Список спрайтов, который есть считать результатом вращения</returns>
	internal List<MarkInfo> GetMarksResult() {
		return marksResult;
	}

	/// <summary>
	/// Получить список спрайтов, который есть считать результатом вращения
	/// </summary>
	/// <returns>Список спрайтов, который есть считать результатом вращения</returns>
	internal List<UIBarabanSprite> GetSpritesResult() {
		// Assumes the first sprite_count entries of spriteList are the visible ones in the current
		// order.
		return spriteList.GetRange(0, this.sprite_count);
	}

	/// <summary>
	/// Генерация барабана из указанного списка спрайтов
	/// </summary>
	/// <param name="initSprites">List<MarkInfo></param>
	public void Generate(List<MarkInfo> initSprites) {
		//проверка корректности введённого направления
		if (rotateDirection == ERotateDirection.None) {
			throw new Exception("Incorrect Rotate Direction");
		}
		//Подсчёт свойств
		UIBarabanTools.CalcProperties (this);
		//Генерация спрайтов
		for (int i = 0; i < initSprites.Count; i++) {
			// Inserting at 0 reverses the order, so the last symbol in initSprites becomes
			// spriteList[0].
			spriteList.Insert(0, UIBarabanTools.GenerateSprite(this, initSprites[i], i));
		}
	}

	/// <summary>
	/// Получить следующий спрайт в барабан
	/// </summary>
	/// <returns>true - если можно установить следующий спрайт, false - если следующего спрайта быть не может</returns>
	/// <param name="sprite">UIBarabanSprite</param>
	private bool GetNextSprite(UIBarabanSprite sprite) {
		// Returns false once the stop list has been used up, and then wrapped sprites keep their
		// old symbol.
		if (marksList.Count > 0) {
			//Если есть момент когда барабан доехал до низа ==> меняем конечную позицию для создания уже обратного барабана
			if (marksList.Count == sprite_count + 1) {
				float delta = start_position.y - finish_position.y - (start_position.y - sprite.transform.localPosition.y) + backRotationDelta;
				TweenValue twValue = TweenValue.Begin(this.gameObject, delta / speed_rotation, delta);
				twValue.method = UITweener.Method.Linear;
				twValue.OnEndTweenAction = OnTweenFinish;
				twValue.from = 0;
				last_pos = 0;
			}
			MarkInfo markInfo = null;
			//В режиме остановки
			if (rotationMode == ERotationMode.stop_rotation) {
				//Достаём первый по списку
				markInfo = marksList[0];
				marksList.RemoveAt(0);
			} else {
				//Берём следующий
				markInfo = marksList[currentMarkInList];
				currentMarkInList++;
				if (currentMarkInList >= marksList.Count) {
					currentMarkInList = 0;
				}
			}
			//Устанавливаем настройки
			sprite.markInfo = markInfo;
			sprite.atlas = markInfo.spriteAtlas;
			sprite.spriteName = markInfo.spriteName;
			sprite.MakePixelPerfect();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Инициализация списка спрайтов
	/// </summary>
	/// <param name="spriteList">List<MarkInfo></param>
	public void InitMarkList(List<MarkInfo> spriteList) {
		//Сохраняем нижние [количество спрайтов в барабане] спрайтов
		marksResult.Clear();
		for (int i = 0; i < this.sprite_count; i++) {
			marksResult.Insert(0, spriteList[spriteList.Count-1]);
			spriteList.RemoveAt(spriteList.Count-1);
		}
		this.marksList = spriteList;
	}

	/// <summary>
	/// Крутить барабан
	/// </summary>
	/// <param name="time_rotation">Время вращения</param>
	/// <param name="delay">Задержка на старт</param>
	public void Spin(float time_rotation, float delay) {
		canStop = true;
		// The extra 0.5 s is added on top of the stagger that the caller has already applied.
		this.time_rotation = time_rotation + 0.5f;
		rotationMode = ERotationMode.start_rotation;
		currentMarkInList = 0;
		last_pos = 0;
		//Создаём твинер на обеспечения вращения
		TweenValue twValue = TweenValue.Begin(this.gameObject, 20, 20*speed_rotation);
		twValue.from = 0;
		twValue.delay = delay;
		twValue.ActionValue = RotationEvent;
	}

	/// <summary>
	/// Событие вращения
	/// </summary>
	/// <param name="pos">Позиция</param>
	void RotationEvent(object pos) {
		// The tween value only grows, so the change is negative and moves sprites down.
		Vector3 difLocalPos = new Vector3(0, last_pos - (float)pos, 0);
		last_pos = (float)pos;
		Vector3 prevPos = Vector3.zero;
		//Смещаем спрайты на величину delta
		for (int i = 0; i < spriteList.Count; i++) {
			var spr = spriteList[i];
			if (i == 0) {
				spr.transform.localPosition = spr.transform.localPosition + difLocalPos;
				prevPos = spr.transform.localPosition;
			} else {
				// Only sprite 0 moves by the change. The others are laid out from it at even
				// steps, so with a 600 high area and 3 sprites each step is 200 units.
				spr.transform.localPosition = prevPos + new Vector3(0, -(visible_size.y / sprite_count) * i, 0);
			}
			//проверяем, нужно ли обновить спрайт
			//Если пора фиксить позицию спрайта
			if (UIBarabanTools.CheckSpritePosition(spr, this)) {
				i++;
				if (GetNextSprite(spr)) {
					//так как позиция обновилась, его можно переместить в начало
					this.spriteList.Remove(spr);
					spriteList.Insert(0, spr);
				}
			}
		}
	}

	/// <summary>
	/// Adds time and blocks Stop, so a manual stop cannot cut this extension short.
	/// </summary>
	internal bool PrologRotation(float time) {
		canStop = false;
		time_rotation += time;
		return true;
	}

	/// <summary>
	/// Остановить вращение барабана
	/// </summary>
	/// <param name="time_delay">Задержка на остановку</param>
	public void Stop(float time_delay) {
		//Проверка на уже в процессе остановки
		if (rotationMode == ERotationMode.stop_rotation || !canStop) {
			return;
		}
		// Update ends the spin once this delay runs out, because it counts time_rotation down.
		time_rotation = time_delay;
	}

	/// <summary>
	/// Инициализация процесса остановки вращения
	/// </summary>
	/// <param name="stop_time">задержка на остановку</param>
	private void InitStopRotation(float stop_time) {
		canStop = false;
		//выставляем режим
		rotationMode = ERotationMode.stop_rotation;
		//пишем результат
		List<MarkInfo> newList = new List<MarkInfo>();
		//генерируем спрайт, который будет в конце не включительно
		for (int i = 1; i > 0; i--) {
			newList.Add(marksList[currentMarkInList]);
			currentMarkInList++;
			if (currentMarkInList >= marksList.Count) {
				currentMarkInList = 0;
			}
		}
		//Вставляем результат
		marksResult.ForEach((MarkInfo mark) => {
			newList.Add(mark);
		});
		this.marksList = newList;
	}
		
	/// <summary>
	/// Апдейт
	/// </summary>
	void Update() {
		//если в фазе вращения
		if (rotationMode == ERotationMode.start_rotation) {
			//уменьшаем текущую фазу вращения
			time_rotation -= (Time.deltaTime > 0.2f ? 0 : Time.deltaTime);
			if (time_rotation <= 0) {
				rotationMode = ERotationMode.stop_rotation;
				InitStopRotation(0.02f);
			}
		}
	}
		
	///Событие завершения твина
	void OnTweenFinish(UITweener sender) {
		SoundManager.PlayFX("baraban", true);
		TweenValue twValue = TweenValue.Begin (this.gameObject, 0.2f, -backRotationDelta);
		last_pos = 0;
		twValue.from = 0;
		twValue.OnEndTweenAction = OnEndTweenBackRotation;
		twValue.ActionValue = RotationEvent;
	}

	void OnEndTweenBackRotation(UITweener sender) {
		Destroy (sender);
		if (OnBarababanStop != null)
			OnBarababanStop (this);
	}

	internal void AnimateSprite(int id, AnimationInfo win_anim) {
		if (spriteList.Count > id)
			spriteList [id].Animate (win_anim);
	}

	internal UIBarabanSprite GetSpriteById(int id) {
		if (spriteList.Count > id)
			return spriteList [id];
		return null;
	}



	#region Public Tools
	/// <summary>
	/// Получить мировую позицию спрайта по id
	/// </summary>
	/// <returns>Мировая позиция спрайта</returns>
	/// <param name="id">Id спрайта снизу барабана</param>
	internal Vector3 GetSpritePosition(int id) {
		switch (rotateDirection) {
		case ERotateDirection.Down:
			return transform.TransformPoint(start_position - new Vector3(0, visible_size.y / sprite_count * (id+1), 0));
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Получить локальную позицию спрайта по id
	/// </summary>
	/// <returns>Локальная позиция спрайта</returns>
	/// <param name="id">Id спрайта снизу барабана</param>
	internal Vector3 GetSpriteLocalPosition(int id) {
		switch (rotateDirection) {
		case ERotateDirection.Down:
			return start_position - new Vector3(0, visible_size.y / sprite_count * (id+1), 0);
		}
		return Vector3.zero;
	}
	#endregion

	#region Debug Rendering
	void OnDrawGizmos() {
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(Vector3.zero, visible_size);
	}
	#endregion

	void OnDestroy() {
		StopAllCoroutines();
	}
}
