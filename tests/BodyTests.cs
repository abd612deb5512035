/*
 * Checks that a response body written by Body.SerializeRaw and read back by Body.DeserializeRaw
 * keeps its values, its array's length and null items, and leaves an array that was never set as
 * null.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using Xunit;

// The protocol bodies that the client and the game server exchange: Body's binary form.
public class BodyTests
{
	[Fact]
	public void ResponseBodyComesBackEqualWithNestedDataArraysAndNulls()
	{
		EnterPrevPlaceResponseBody body = new EnterPrevPlaceResponseBody();
		body.isFlying = true;
		body.position = new PDVector3(1.5f, -2f, 3.25f);
		body.rotationY = 90f;
		body.hp = 1234;
		// The null second item must come back as null at index 1, with the array's length still 2.
		body.accountHeroes = new PDAccountHero[] { new PDAccountHero(), null };

		EnterPrevPlaceResponseBody back = Body.DeserializeRaw<EnterPrevPlaceResponseBody>(Body.SerializeRaw(body));

		Assert.True(back.isFlying);
		Assert.Equal(new[] { 1.5f, -2f, 3.25f }, new[] { back.position.x, back.position.y, back.position.z });
		Assert.Equal(90f, back.rotationY);
		Assert.Equal(1234, back.hp);
		Assert.Equal(2, back.accountHeroes.Length);
		Assert.NotNull(back.accountHeroes[0]);
		Assert.Null(back.accountHeroes[1]);
		Assert.Null(back.monsters);
	}
}
