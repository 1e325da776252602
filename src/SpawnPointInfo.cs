/*
 * An immutable spawn position, rotation and id. The Transform constructor copies world values, so
 * later moves of that transform don't change it.
 */
using UnityEngine;

public class SpawnPointInfo
{
	public SpawnPointInfo(Vector3 position, Quaternion rotation, string id)
	{
		Position = position;
		Rotation = rotation;
		Id = id;
	}

	public SpawnPointInfo(Transform transform, string id)
	{
		Position = transform.position;
		Rotation = transform.rotation;
		Id = id;
	}

	public Vector3 Position { get; }

	public Quaternion Rotation { get; }

	public string Id { get; }
}
