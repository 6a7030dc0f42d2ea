/*
 * Holds one leaderboard entry, as read and uploaded by TaltetixRank.
 */
using System;

using UnityEngine;

[System.Serializable]
public class TaltetixRankItem
{
	public TaltetixRankItem() { }

	public string uid { get; set; }

	public float score { get; set; }

	public string data { get; set; }

	public string countryCode { get; set; }
}
