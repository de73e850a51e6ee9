namespace XReportDesigner
{
}
