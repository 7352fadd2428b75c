/*
 * Value type bundling one ad entry's strings, integer id and flag; assigning it copies all fields,
 * and nothing validates them.
 */
using UnityEngine;
/// <summary>
/// Admob广告物件讯息
/// </summary>
public struct AdBannerData
{
    public string BundleID;
    //推广App的名称
    public string Name;
    //推广App的商店链接
    public string MarketLink;
    //推广App的小图档网址
    public string IconURL;
    //推广App的大图档网址
    public string ImageURL;
    //Admob广告的ID
    public int AdID;
    //是否为推广广告
    public bool IsFeatured;
    //广告的描述讯息
    public string Message;
};
