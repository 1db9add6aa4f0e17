// 共用列舉的命名空間 (UiQuickLaunch 引用, 目前沒有型別使用它)
namespace EnjoyCommonEnum
{
}
