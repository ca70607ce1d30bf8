/*
 * Swaps the meshes and materials on each WeaponPos found on this object or its children for those
 * of a weapon prefab loaded from Resources. Awake gathers the slots and hooks cache clearing.
 * AddWeapon then asks FindWeapon for a two-part template and copies it onto the slots. Loaded
 * templates are kept in a static dictionary shared by all instances, which is emptied when the
 * GameController raises onDestroy, or the UIRoot when there is no GameController.
 */
using System.Collections.Generic;
using UnityEngine;

public class QigongModelSetting : NullFunc
{
	public struct MeshArray
	{
		public MeshFilter mf;

		public MeshRenderer mr;
	}

	public WeaponPos[] weapArray;

	public MeshArray[] meshArray;

	/// <summary>
	/// Static cache of two-part templates keyed by the zero-padded weapon name, shared by every
	/// instance.
	/// </summary>
	private static Dictionary<string, MeshArray[]> weaponModel;

	private void Awake()
	{
		if (weaponModel == null)
		{
			weaponModel = new Dictionary<string, MeshArray[]>();
		}
		weapArray = GetComponentsInChildren<WeaponPos>();
		meshArray = new MeshArray[weapArray.Length];
		for (int i = 0; i < weapArray.Length; i++)
		{
			meshArray[i].mf = weapArray[i].GetComponent<MeshFilter>();
			meshArray[i].mr = weapArray[i].GetComponent<MeshRenderer>();
		}
		if (GameController.Instance != null)
		{
			// Each Awake adds another handler, and each handler only clears the shared cache.
			GameController.Instance.onDestroy += delegate
			{
				weaponModel.Clear();
			};
		}
		else
		{
			UIRoot.onDestroy += delegate
			{
				weaponModel.Clear();
			};
		}
	}

	public override void AddWeapon(string heroName, string weaponName)
	{
		MeshArray[] array = FindWeapon(heroName, weaponName);
		for (int i = 0; i < meshArray.Length; i++)
		{
			// Slots alternate between the two template parts: with five slots, slots 0, 2 and 4
			// take part 0 and slots 1 and 3 take part 1.
			meshArray[i].mf.mesh = array[i % 2].mf.mesh;
			meshArray[i].mr.materials = array[i % 2].mr.materials;
		}
	}

	private MeshArray[] FindWeapon(string heroName, string weaponName)
	{
		if (weaponName == "0")
		{
			weaponName = "Default";
		}
		string text = string.Empty;
		// Left-pads with zeros to three characters, so "7" becomes "007"; names of three or more
		// characters, such as "Default", are unchanged.
		for (int i = 0; 3 - weaponName.Length > i; i++)
		{
			text += "0";
		}
		weaponName = text + weaponName;
		if (weaponModel.ContainsKey(weaponName))
		{
			return weaponModel[weaponName];
		}
		// Capacity 13 covers the fixed "Hero/" (5 characters) and "/Weapon/" (8 characters)
		// pieces.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(13 + heroName.Length + weaponName.Length);
		stringBuilder.Append("Hero/");
		stringBuilder.Append(heroName);
		stringBuilder.Append("/Weapon/");
		stringBuilder.Append(weaponName);
		GameObject gameObject = Object.Instantiate(Resources.Load<GameObject>(stringBuilder.ToString()), WeaponPos);
		// The hidden, inactive copy only serves as a source of meshes and materials.
		gameObject.hideFlags = HideFlags.HideInHierarchy;
		gameObject.gameObject.SetActive(false);
		Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
		MeshArray[] array = new MeshArray[2];
		if (componentsInChildren.Length - array.Length > 1)
		{
			Debug.LogError("气功师武器数组长度不一样  " + componentsInChildren.Length);
		}
		// Index 0 of GetComponentsInChildren is the prefab root itself, so the two parts are read
		// from indices 1 and 2.
		for (int i = 0; i < array.Length; i++)
		{
			array[i].mf = componentsInChildren[i + 1].GetComponent<MeshFilter>();
			array[i].mr = componentsInChildren[i + 1].GetComponent<MeshRenderer>();
		}
		weaponModel.Add(weaponName, array);
		return array;
	}
}
