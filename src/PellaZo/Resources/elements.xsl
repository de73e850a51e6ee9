<?xml version="1.0" encoding="utf-8"?>
<!-- Code template: the report's elements, one line each: tag, id, left, top, text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="text"/>
	<xsl:template match="/">
		<xsl:value-of select="/*/desc"/>
		<xsl:text>&#10;</xsl:text>
		<xsl:for-each select="//*[id]">
			<xsl:value-of select="concat(name(),' ',id,' ',left,' ',top,' ',text)"/>
			<xsl:text>&#10;</xsl:text>
		</xsl:for-each>
	</xsl:template>
</xsl:stylesheet>
