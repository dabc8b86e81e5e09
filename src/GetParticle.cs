/*
 * Moves a reward effect from a start point to a target. InitEntity spawns the particle prefabs and
 * fixes the path, then Update lerps toward the target's current position and destroys the object
 * after duration seconds.
 */
using UnityEngine;

/// <summary>
/// 보상을 받을 때: 파티클이 시작 위치에서 목표 위치로 날아간 뒤 사라진다.
/// </summary>
public class GetParticle : MonoBehaviour
{
	public float duration = 1f;

	Vector3 startPosition;
	Transform target;
	float elapsed;

	public void InitEntity(string particleName, Transform start, Transform target, int count)
	{
		for (int i = 0; i < count; i++)
			GameObjectProvider.Instance.InstancePrefabNGUI(particleName, null, null, gameObject);

		startPosition = start.position;
		transform.position = startPosition;
		this.target = target;
		elapsed = 0f;
	}

	void Update()
	{
		// Update does nothing until InitEntity has set a target.
		if (target == null)
			return;

		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(startPosition, target.position, elapsed / duration);
		if (elapsed >= duration)
			Destroy(gameObject);
	}
}
