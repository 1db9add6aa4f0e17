using Xunit;

public class DataTablesTests
{
	[Fact]
	public void BaseRoleLoadsItsTableFromResources()
	{
		BaseRole.LoadXml("dao/BaseRoles");
		BaseRole role = BaseRole.GetRoleById("Role02");
		Assert.Equal("黑川", role.familyname);
		Assert.Null(BaseRole.GetRoleById("Nobody"));
	}
}
