using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIBarabanTools - класс, содежащий в себе методы, помогающие посчитать свойства барабанов
/// </summary>
public class UIBarabanTools {

	/// <summary>
	/// Сгенерировать спрайт
	/// </summary>
	/// <returns>Сгенерированный спрайт</returns>
	/// <param name="baraban">Baraban</param>
	/// <param name="markInfo">Информация о знаке</param>
	/// <param name="idx">ID спрайта по счету от нижнего</param>
	public static UIBarabanSprite GenerateSprite(UIBaraban baraban, MarkInfo markInfo, int idx) {
		//Создаём объект
		GameObject obj = new GameObject ("BarabanSprite");
		obj.transform.parent = baraban.transform;
		//Устанавливаем масштаб
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		//Добавляем спрайт
		UIBarabanSprite sprite = obj.AddComponent<UIBarabanSprite> ();
		sprite.markInfo = markInfo;
		sprite.atlas = markInfo.spriteAtlas;
		sprite.spriteName = markInfo.spriteName;
		sprite.MakePixelPerfect ();
		//Высчитываем позицию
		Vector3 local_pos = Vector3.zero;
		float y_size = 0;
		float x_size = 0;
		switch (baraban.rotateDirection) {
		case ERotateDirection.Down:
			y_size = baraban.visible_size.y / baraban.sprite_count;
			local_pos.y = baraban.finish_position.y + y_size * idx;
			break;
		case ERotateDirection.Up:
			y_size = baraban.visible_size.y / baraban.sprite_count;
			local_pos.y = baraban.finish_position.y - y_size * idx;
			break;
		case ERotateDirection.Left:
			x_size = baraban.visible_size.x / baraban.sprite_count;
			local_pos.x = baraban.finish_position.x + x_size * idx;
			break;
		case ERotateDirection.Right:
			x_size = baraban.visible_size.x / baraban.sprite_count;
			local_pos.x = baraban.finish_position.x - x_size * idx;
			break;
		}
		sprite.transform.localPosition = local_pos;
		return sprite;
	}

	/// <summary>
	/// Вычисление полей барабана
	/// </summary>
	/// <param name="baraban">Baraban</param>
	public static void CalcProperties(UIBaraban baraban) {
		//устанавливаем размер области вращения относительно центра барабана
		baraban.visible_rect = new Rect();
		baraban.visible_rect.xMin = -baraban.visible_size.x*0.5f;
		baraban.visible_rect.yMin = -baraban.visible_size.y*0.5f;
		baraban.visible_rect.xMax = baraban.visible_size.x*0.5f;
		baraban.visible_rect.yMax = baraban.visible_size.y*0.5f;
		float y_size = 0;
		float x_size = 0;
		switch (baraban.rotateDirection) {
		case ERotateDirection.Down:
			y_size = baraban.visible_size.y / baraban.sprite_count;
			// Start and finish lie half a sprite outside the visible area, so wrapping happens out
			// of sight. For 600 and 3 sprites they are 400 and -400.
			baraban.start_position.y = baraban.visible_size.y / 2 + y_size * 0.5f;
			baraban.finish_position.y = -(baraban.visible_size.y / 2) - y_size * 0.5f;
			break;
		case ERotateDirection.Up:
			y_size = baraban.visible_size.y / baraban.sprite_count;
			baraban.start_position.y = -(baraban.visible_size.y / 2) - y_size * 0.5f;
			baraban.finish_position.y = baraban.visible_size.y / 2 + y_size * 0.5f;
			break;
		case ERotateDirection.Left:
			x_size = baraban.visible_size.x / baraban.sprite_count;
			baraban.start_position.x = baraban.visible_size.x / 2 + x_size * 0.5f;
			baraban.finish_position.x = -(baraban.visible_size.x / 2) - x_size * 0.5f;
			break;
		case ERotateDirection.Right:
			x_size = baraban.visible_size.x / baraban.sprite_count;
			baraban.start_position.x = -(baraban.visible_size.x / 2) - x_size * 0.5f;
			baraban.finish_position.x = baraban.visible_size.x / 2 + x_size * 0.5f;
			break;
		}
	}

	/// <summary>
	/// Получить коэффициенты, показывающие сколько Trasform лежит за пределами видимости барабана
	/// </summary>
	/// <returns>Ректангл, описывающий какая часть спрайта повёрнута невидимой</returns>
	/// <param name="baraban">Барабан</param>
	/// <param name="trans">Transform</param>
	public static Rect GetVisibleCoeffs(UIBaraban baraban, Transform trans) {
		//Ректангл по умолчанию нулевой - полностью видимый спрайт
		Rect result = new Rect(0,0,0,0);
		//проверка корректности даннх
		if (baraban == null || trans == null) {
			return result;
		}
		float pos_min, pos_max;
		switch (baraban.rotateDirection) {
		case ERotateDirection.Down:
			//высчитываем локальные Y-координаты начальной и конечной точек спрайта
			pos_min = trans.localPosition.y - trans.localScale.y * 0.5f;
			pos_max = trans.localPosition.y + trans.localScale.y * 0.5f;
			//считаем коэффициенты, если спрайт не полностью видим(показываем сколько невидимо)
			if (pos_min <= baraban.visible_rect.yMin) {
				//нужно высчитать коэффициент
				result.yMin = (baraban.visible_rect.yMin - pos_min) / trans.localScale.y;
			}
			if (pos_max >= baraban.visible_rect.yMax) {
				//нужно высчитать коэффициент
				result.yMax = (pos_max - baraban.visible_rect.yMax) / trans.localScale.y;
			}
			Debug.LogWarning (result.yMin);
			break;
		}
		return result;
	}

	/// <summary>
	/// Генерация барабана
	/// </summary>
	/// <returns>Сгенерированный барабан</returns>
	/// <param name="bi">Информация о барабане</param>
	/// <param name="parent">Родительский объект</param>
	/// <param name="initMarks">Список спрайтов для начала состояния</param>
	public static UIBaraban GenerateBaraban(BarabanInfo bi, UISlotController parent, List<MarkInfo> initMarks) {
        GameObject obj = new GameObject("Baraban" + bi.id);
		obj.transform.parent = parent.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = bi.pos;
		//добавляем компонент UIBaraban
		UIBaraban baraban = obj.AddComponent<UIBaraban>();
		baraban.id = bi.id;
		baraban.rotateDirection =  bi.rotate_direction;
		baraban.sprite_count = bi.marks_on_screen;
		// Every reel uses a fixed 170 by 600 area, whatever the config says.
		baraban.visible_size = new Vector2(170,600);
		baraban.speed_rotation = bi.speed;
		baraban.Generate(initMarks);
		return baraban;
	}

	/// <summary>
	/// Проверить позицию спрайта, если нужно обновить, то обновить позицию 
	/// </summary>
	/// <param name="sprite">Спрайт</param>
	public static bool CheckSpritePosition(UIBarabanSprite sprite, UIBaraban baraban) {
		bool result = false;
		switch (baraban.rotateDirection) {
			case ERotateDirection.Down:
				if (sprite.transform.localPosition.y <= baraban.finish_position.y) {
					// Keeps the overshoot past finish_position, so the spacing stays even after
					// wrapping.
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					result = true;
				}
				break; 
			case ERotateDirection.Up:
				if (sprite.transform.localPosition.y >= baraban.finish_position.y) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					result = true;
				}
				break;
			case ERotateDirection.Left:
				if (sprite.transform.localPosition.x <= baraban.finish_position.x) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					result = true;
				}
				break;
			case ERotateDirection.Right:
				if (sprite.transform.localPosition.x >= baraban.finish_position.x) {
					sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
					result = true;
				}
				break;
		}
		return result;
	}
		
	/// <summary>
	/// Turns a distance into a step along the direction: negative for Down and Left, positive for
	/// Up and Right, and zero for None.
	/// </summary>
	public static Vector3 GetDeltaPosition(ERotateDirection rotateDirection, float delta) {
		Vector3 localDelta = Vector3.zero;
		switch (rotateDirection) {
			case ERotateDirection.Down:
				localDelta.y = -delta;
				break;
			case ERotateDirection.Up:
				localDelta.y = delta;
				break;
			case ERotateDirection.Left:
				localDelta.x = -delta;
				break;
			case ERotateDirection.Right:
				localDelta.x = delta;
				break;
		}
		return localDelta;
	}
}
