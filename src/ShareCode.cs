/// <summary>
/// 共有コード用の名前空間 (IgnoreMouseInputModule imports it; it uses nothing from it).
/// </summary>
namespace ShareCode
{
}
