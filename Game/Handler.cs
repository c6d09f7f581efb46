/*
 * Unity behaviour whose empty virtual Start and Update hooks subclasses may override.
 */
using System;
using UnityEngine;

[Serializable]
public class Handler : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
